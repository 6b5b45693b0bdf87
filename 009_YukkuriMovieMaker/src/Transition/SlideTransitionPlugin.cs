/*
 * Defines the slide transition. The parameter exposes the target, the easing type and mode, and an
 * animatable angle as attributed properties that the editor shows as combo boxes and a slider. The
 * plugin creates fresh parameters, and CreateTransition passes the parameter object itself to
 * SlideTransitionSource together with the before and after images.
 */
using System.ComponentModel.DataAnnotations;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    internal class SlideTransitionParameter : TransitionParameterBase
    {

        [Display(Name = nameof(Texts.TransitionParameterTargetName), Description = nameof(Texts.TransitionParameterTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget Target
        {
            get => this.target;
            set => Set(ref this.target, value);
        }

        private TransitionTarget target;

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => this.easingType;
            set => Set(ref this.easingType, value);
        }

        /// <summary>
        /// The default easing is cubic, paired with the in-out mode below.
        /// </summary>
        private EasingType easingType = EasingType.Cubic;

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => this.easingMode;
            set => Set(ref this.easingMode, value);
        }

        private EasingMode easingMode = EasingMode.InOut;

        /// <summary>
        /// The slider spans -360 to 360 degrees with one decimal place.
        /// </summary>
        [Display(Name = nameof(Texts.SlideTransitionParameterAngleName), Description = nameof(Texts.SlideTransitionParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
        {
            return new SlideTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// Angle is the only value reported as animatable.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle];
    }
    internal class SlideTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.SlideTransitionPluginName;

        /// <summary>
        /// Each call returns a new parameter with the defaults above.
        /// </summary>
        public ITransitionParameter CreateTransitionParameter()
        {
            return new SlideTransitionParameter();
        }
    }
}
