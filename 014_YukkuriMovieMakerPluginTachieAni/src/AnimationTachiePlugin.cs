using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// Characters drawn from a folder of parts (body, face, eyes, mouth, ...) with blinking and lip
    /// sync. There is no AviUtl script for this kind, so no exo items are written.
    /// </summary>
    public class AnimationTachiePlugin : ITachiePlugin
    {
        public string Name => Texts.AnimationTachiePluginName;

        public ITachieCharacterParameter CreateCharacterParameter() => new CharacterParameter();
        public ITachieFaceParameter CreateFaceParameter() => new FaceParameter();
        public ITachieItemParameter CreateItemParameter() => new ItemParameter();

        public ITachieSource CreateTachieSource(IGraphicsDevicesAndContext devices) => new AnimationTachieSource(devices);

        public IEnumerable<ExoItem> CreateExoItems(int FPS, IEnumerable<TachieItemExoDescription> tachieItemDescriptions, IEnumerable<TachieFaceItemExoDescription> faceItemDescriptions, IEnumerable<TachieVoiceItemExoDescription> voiceDescriptions) => [];

        public bool HasScriptFile => false;

        public void CreateScriptFile(string scriptDirectoryPath)
        {
        }
    }
}
