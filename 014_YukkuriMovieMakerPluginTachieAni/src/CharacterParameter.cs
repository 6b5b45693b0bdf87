/*
 * Holds the character-level settings: the parts directory, the blink start and interval in
 * seconds, and the mouth sensitivity in percent. Every setter goes through Set. The directory is
 * reported as the character's only file and, when it parses as an image path, its only resource.
 * ReplaceFile swaps it only when it equals the old path.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    public class CharacterParameter : Animatable, ITachieCharacterParameter
    {
        string directory = null!;
        /// <summary>
        /// 100 percent yields a volume factor of 10 in the tachie source.
        /// </summary>
        double mouthSensitivity = 100;
        /// <summary>
        /// Zero here and in eyeBlinkInterval means automatic timing, derived from the directory's
        /// hash.
        /// </summary>
        double eyeBlinkStart = 0;
        double eyeBlinkInterval = 0;
        

        /// <summary>
        /// The custom editor adds a button that opens the manager window on this directory.
        /// </summary>
        [Display(Name = nameof(Texts.CharacterParameterDirectoryName), Description = nameof(Texts.CharacterParameterDirectoryDesc), ResourceType = typeof(Texts))]
        [DirectorySelectorForAnimationTachieFace]
        public string Directory { get => directory; set => Set(ref directory, value); }

        /// <summary>
        /// The slider covers 0 to 10 s, while typed values are accepted up to 100000.
        /// </summary>
        [Display(Name = nameof(Texts.CharacterParameterEyeBlinkStartName), Description = nameof(Texts.CharacterParameterEyeBlinkStartDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 10, ResourceType = typeof(Texts))]
        [Range(0d, 100000)]
        [DefaultValue(0d)]
        public double EyeBlinkStart { get => eyeBlinkStart; set => Set(ref eyeBlinkStart, value); }

        [Display(Name = nameof(Texts.CharacterParameterEyeBlinkIntervalName), Description = nameof(Texts.CharacterParameterEyeBlinkIntervalDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 10, ResourceType = typeof(Texts))]
        [Range(0d, 100000)]
        [DefaultValue(0d)]
        public double EyeBlinkInterval { get => eyeBlinkInterval; set => Set(ref eyeBlinkInterval, value); }

        [Display(Name = nameof(Texts.CharacterParameterMouthSensitivityName), Description = nameof(Texts.CharacterParameterMouthSensitivityDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [Range(0d, 100000)]
        [DefaultValue(100d)]
        public double MouthSensitivity { get => mouthSensitivity; set => Set(ref mouthSensitivity, value); }

        public IEnumerable<string> GetFiles() => [Directory];

        public void ReplaceFile(string from, string to)
        {
            if (Directory == from)
                Directory = to;
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            if (TimelineResource.TryParseFromPath(Directory, TimelineResourceType.Image, out var resource))
                yield return resource;
        }

        /// <summary>
        /// No animatable children, because every value is a plain number or path.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
