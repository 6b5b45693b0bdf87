/*
 * Holds per-character PSD tachie settings: a PSD or PSB file path and a mouth sensitivity
 * percentage. Both go through the Animatable Set helper. The file path is reported for file
 * listing and renaming, and as an ImageView timeline resource.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    public class PsdTachieCharacterParameter : Animatable, ITachieCharacterParameter
    {
        private string filePath;
        /// <summary>
        /// ファイルパス
        /// </summary>
        [Display(Name = nameof(Texts.PsdTachieCharacterParameterFilePathName), Description = nameof(Texts.PsdTachieCharacterParameterFilePathDesc), ResourceType = typeof(Texts))]
        [FileSelectorForPsdTachieFile(FileGroupType.Custom, FileType = FileType.Resource, ShowThumbnail = false, CustomFilterName = "PsdTachiePsdFilterName", CustomFilterValue = "*.psd;*.psb", PropertyEditorSize = PropertyEditorSize.Large, ResourceType = typeof(Texts))]
        public string FilePath
        {
            get => filePath;
            set => Set(ref filePath, value);
        }

        /// <summary>
        /// The field starts at 100, matching the DefaultValue attribute. The slider attribute is
        /// given 0 to 200, while Range allows values up to 100000.
        /// </summary>
        private double mouthSensitivity = 100;
        /// <summary>
        /// 口感度
        /// </summary>
        [Display(Name = nameof(Texts.PsdTachieCharacterParameterMouthSensitivityName), Description = nameof(Texts.PsdTachieCharacterParameterMouthSensitivityDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0, 100000)]
        [DefaultValue(100d)]
        public double MouthSensitivity
        {
            get => mouthSensitivity;
            set => Set(ref mouthSensitivity, value);
        }

        public IEnumerable<string> GetFiles()
        {
            if (FilePath != null)
                yield return FilePath;
        }
        public void ReplaceFile(string from, string to)
        {
            // String == is an ordinal comparison, so only an exact match of the old path is
            // replaced.
            if (FilePath == from)
                FilePath = to;
        }
        public IEnumerable<TimelineResource> GetResources()
        {
            // The path is typed as an ImageView resource. TryParseFromPath decides whether
            // anything is yielded.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.ImageView, out var resource))
                yield return resource;
        }
        /// <summary>
        /// No child animatables are returned, so neither property is keyframed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
    }
}
