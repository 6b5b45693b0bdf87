using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Characters drawn from one PSD file by switching its layers, with layer presets and eye and
    /// mouth animations stored beside the file. There is no AviUtl script for this kind, so no exo
    /// items are written.
    /// </summary>
    public class PsdTachiePlugin : ITachiePlugin
    {
        public string Name => Texts.PsdTachiePluginName;

        public ITachieCharacterParameter CreateCharacterParameter() => new PsdTachieCharacterParameter();
        public ITachieFaceParameter CreateFaceParameter() => new PsdTachieFaceParameter();
        public ITachieItemParameter CreateItemParameter() => new PsdTachieItemParameter();

        public ITachieSource CreateTachieSource(IGraphicsDevicesAndContext devices) => new PsdTachieSource(devices);

        public IEnumerable<ExoItem> CreateExoItems(int FPS, IEnumerable<TachieItemExoDescription> tachieItemDescriptions, IEnumerable<TachieFaceItemExoDescription> faceItemDescriptions, IEnumerable<TachieVoiceItemExoDescription> voiceDescriptions) => [];

        public bool HasScriptFile => false;

        public void CreateScriptFile(string scriptDirectoryPath)
        {
        }
    }
}
