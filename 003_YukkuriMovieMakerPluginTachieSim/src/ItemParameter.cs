/*
 * Per-item settings for the face used when a face item gives none, and for whether the character
 * is hidden when not speaking. The drawing source and exo export both read these values. The
 * default face is picked with the same folder-locked face selector that FaceParameter uses.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Plugin.Tachie.SimpleTachie
{
    class ItemParameter : Animatable, ITachieItemParameter
    {
        [Display(Name = nameof(Texts.ItemParameterDefaultFaceName), Description = nameof(Texts.ItemParameterDefaultFaceDesc), Order = 1, ResourceType = typeof(Texts))]
        [FileSelectorForTachieFace]
        public string DefaultFace
        {
            get => defaultFace;
            set => Set(ref defaultFace, value);
        }
        private string defaultFace;

        /// <summary>
        /// SimpleTachieSource honors this setting by dropping the image when the mouth value is -1.
        /// Export writes it as isHiddenWhenNoSpeech=1 or 0.
        /// </summary>
        [Display(Name = nameof(Texts.ItemParameterIsHiddenWhenNoSpeechName), Description = nameof(Texts.ItemParameterIsHiddenWhenNoSpeechDesc), Order = 1, ResourceType = typeof(Texts))]
        [Controls.ToggleSlider]
        public bool IsHiddenWhenNoSpeech
        {
            get => isHiddenWhenNoSpeech;
            set => Set(ref isHiddenWhenNoSpeech, value);
        }
        private bool isHiddenWhenNoSpeech;

        public IEnumerable<string> GetFiles()
        {
            yield return DefaultFace;
        }

        public void ReplaceFile(string from, string to)
        {
            if (DefaultFace == from) DefaultFace = to;
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // Reports the default face's folder rather than the file, the same way FaceParameter
            // does.
            if (TimelineResource.TryParseFromPath(Path.GetDirectoryName(DefaultFace), TimelineResourceType.Directory, out var resource))
            {
                yield return resource;
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
    }
}
