using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    class BlocksAudioSpectrumPlugin : IAudioSpectrumPlugin
    {
        public string Name => Resources.Localization.Texts.BlocksAudioSpectrumPluginName;
        /// <summary>
        /// The blocks spectrum offers neither exo shape nor exo mask output.
        /// </summary>
        public bool IsExoShapeSupported { get; } = false;
        public bool IsExoMaskSupported { get; } = false;

        /// <summary>
        /// Each call returns a new parameter built on the given shared data store.
        /// </summary>
        public IAudioSpectrumParameter CreateAudioSpectrumParameter(Project.SharedDataStore sharedData)
        {
            return new BlocksAudioSpectrumParameter(sharedData);
        }
    }
}
