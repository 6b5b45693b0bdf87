/*
 * Registers the bezier audio spectrum: it names the shape, reports no exo shape or mask support,
 * and builds a BezierAudioSpectrumParameter tied to the given shared data store.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    class BezierAudioSpectrumPlugin : IAudioSpectrumPlugin
    {
        public string Name => Resources.Localization.Texts.BezierAudioSpectrumPluginName;
        public bool IsExoShapeSupported { get; } = false;
        public bool IsExoMaskSupported { get; } = false;

        public IAudioSpectrumParameter CreateAudioSpectrumParameter(Project.SharedDataStore sharedData)
        {
            return new BezierAudioSpectrumParameter(sharedData);
        }
    }
}
