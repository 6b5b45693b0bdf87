/*
 * Holds the per-face eye and mouth animation modes, both starting at Default. The tachie source
 * turns AlwaysOpen and AlwaysClose into fixed open or closed states. The obsolete write-only
 * booleans map older settings onto these modes: true means closed eyes or an open mouth, and false
 * means Default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    class FaceParameter : ParameterBase, ITachieFaceParameter
    {
        AnimationMode eyeAnimation = AnimationMode.Default;
        AnimationMode mouthAnimation = AnimationMode.Default;

        [Display(Name = nameof(Texts.FaceParameterEyeAnimationName), Description = nameof(Texts.FaceParameterEyeAnimationDesc), Order = 1, ResourceType = typeof(Texts))]
        [EnumComboBox(PropertyEditorSize = PropertyEditorSize.Small)]
        public AnimationMode EyeAnimation { get => eyeAnimation; set => Set(ref eyeAnimation, value); }

        [Display(Name = nameof(Texts.FaceParameterMouthAnimationName), Description = nameof(Texts.FaceParameterMouthAnimationDesc), Order = 1, ResourceType = typeof(Texts))]
        [EnumComboBox(PropertyEditorSize = PropertyEditorSize.Small)]
        public AnimationMode MouthAnimation { get => mouthAnimation; set => Set(ref mouthAnimation, value); }

        [Obsolete]
        public bool AlwaysCloseEye { set => EyeAnimation = value ? AnimationMode.AlwaysClose : AnimationMode.Default; }

        [Obsolete]
        public bool AlwaysOpenMouth { set => MouthAnimation = value ? AnimationMode.AlwaysOpen : AnimationMode.Default; }
    }
}
