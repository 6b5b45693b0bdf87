/*
 * Registers the bar audio spectrum as a primary plugin that reports no exo shape or mask support.
 * It creates a BarAudioSpectrumParameter attached to the given shared store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    [PrimaryPlugin]
    class BarAudioSpectrumPlugin : IAudioSpectrumPlugin
    {
        public string Name => Resources.Localization.Texts.BarAudioSpectrumPluginName;
        public bool IsExoShapeSupported { get; } = false;
        public bool IsExoMaskSupported { get; } = false;

        public IAudioSpectrumParameter CreateAudioSpectrumParameter(Project.SharedDataStore sharedData)
        {
            return new BarAudioSpectrumParameter(sharedData);
        }
    }
}
