/*
 * Holds the settings for the double slide door transition: the target image, the easing type and
 * mode, and an angle in degrees. Display and the editor attributes give each property its
 * localized label and its control. CreateTransition passes this object and the before and after
 * images to a DoubleSlideDoorTransitionSource, which produces the transition.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    internal class DoubleSlideDoorTransitionParameter : TransitionParameterBase
    {
        [Display(Name = nameof(Texts.TransitionParameterTargetName), Description = nameof(Texts.TransitionParameterTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget Target
        {
            get => target;
            set => Set(ref target, value);
        }

        /// <summary>
        /// Has no initializer, so a new parameter starts with the default value of
        /// TransitionTarget.
        /// </summary>
        TransitionTarget target;

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => easingType;
            set => Set(ref easingType, value);
        }

        /// <summary>
        /// A new parameter starts with a sine curve eased both in and out.
        /// </summary>
        EasingType easingType = Commons.EasingType.Sine;

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => easingMode;
            set => Set(ref easingMode, value);
        }

        EasingMode easingMode = Commons.EasingMode.InOut;


        /// <summary>
        /// The slider offers -360 to 360 degrees with one decimal, while the Animation is built
        /// with 0 and the wider bounds -100000 and 100000.
        /// </summary>
        [Display(Name = nameof(Texts.DoubleSlideDoorTransitionParameterAngleName), Description = nameof(Texts.DoubleSlideDoorTransitionParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new(0, -100000, 100000);

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
        {
            // Passes this instance itself rather than copies of its values.
            return new DoubleSlideDoorTransitionSource(devices, before, after, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Only Angle is listed because it is the sole Animation member; Target and the easing
            // settings are single enum values.
            return [Angle];
        }
    }
}
