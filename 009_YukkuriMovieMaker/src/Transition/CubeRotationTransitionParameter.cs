/*
 * Settings for the cube rotation transition: which way the cube turns, the easing of its progress,
 * and three animated values (field of view, fit and shadow). GetAnimatables exposes exactly those
 * three animations. CreateTransition gives this object to the source, which reads and clamps the
 * values on each frame.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class CubeRotationTransitionParameter : TransitionParameterBase
    {
        private CubeRotationDirection direction;
        /// <summary>
        /// Also used by the source as the field of view when the animated value is NaN.
        /// </summary>
        internal const double DefaultFov = 30;

        [Display(Name = nameof(Texts.CubeRotationTransitionParameterDirectionName), Description = nameof(Texts.CubeRotationTransitionParameterDirectionDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public CubeRotationDirection Direction
        {
            get => direction;
            set => Set(ref direction, value);
        }

        private EasingType easingType = EasingType.Cubic;
        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => easingType;
            set => Set(ref easingType, value);
        }

        private EasingMode easingMode = EasingMode.InOut;
        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => easingMode;
            set => Set(ref easingMode, value);
        }

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
            => new CubeRotationTransitionSource(devices, before, after, this);

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Fov, Fit, Shadow];

        [AnimationSlider("F1", "°", 0, 179)]
        [Display(Name = nameof(Texts.CubeRotationTransitionParameterFovName), Description = nameof(Texts.CubeRotationTransitionParameterFovDesc), ResourceType = typeof(Texts))]
        public Animation Fov { get; } = new Animation(DefaultFov, 0, 179.9);

        [AnimationSlider("F1", "%", 0, 100)]
        [Display(Name = nameof(Texts.CubeRotationTransitionParameterFitName), Description = nameof(Texts.CubeRotationTransitionParameterFitDesc), ResourceType = typeof(Texts))]
        public Animation Fit { get; } = new Animation(100, 0, 100);

        [AnimationSlider("F1", "%", 0, 100)]
        [Display(Name = nameof(Texts.CubeRotationTransitionParameterShadowName), Description = nameof(Texts.CubeRotationTransitionParameterShadowDesc), ResourceType = typeof(Texts))]
        public Animation Shadow { get; } = new Animation(50, 0, 100);
    }
}
