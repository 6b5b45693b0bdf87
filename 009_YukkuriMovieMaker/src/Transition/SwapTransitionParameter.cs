/*
 * Holds the user-editable settings of the swap transition: the orbit shape, the direction, the
 * radius, the field of view and the easing. Radius and Fov are animations that
 * SwapTransitionSource evaluates every frame. CreateTransition passes this object itself to the
 * source, which reads its current values on each Update.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class SwapTransitionParameter : TransitionParameterBase
    {
        [Display(Name = nameof(Texts.SwapTransitionParameterOrbitName), Description = nameof(Texts.SwapTransitionParameterOrbitDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SwapOrbit Orbit { get => orbit; set => Set(ref orbit, value); }
        /// <summary>
        /// The full circle is the default orbit.
        /// </summary>
        SwapOrbit orbit = SwapOrbit.FullCircle;

        [Display(Name = nameof(Texts.SwapTransitionParameterDirectionName), Description = nameof(Texts.SwapTransitionParameterDirectionDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SwapDirection Direction { get => direction; set => Set(ref direction, value); }
        /// <summary>
        /// Left at the enum's default value.
        /// </summary>
        SwapDirection direction;

        /// <summary>
        /// A percentage of half the screen width or height, depending on the direction's axis. The
        /// slider offers 0 to 200, and the source clamps negative values to 0.
        /// </summary>
        [Display(Name = nameof(Texts.SwapTransitionParameterRadiusName), Description = nameof(Texts.SwapTransitionParameterRadiusDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 200)]
        public Animation Radius { get; } = new(DefaultRadiusPercent, 0, 1000 * 100, 0);
        /// <summary>
        /// The source also falls back to this value when the animated radius evaluates to NaN.
        /// </summary>
        internal const double DefaultRadiusPercent = 100;

        /// <summary>
        /// Measured in degrees. The source turns it into a camera distance from the screen height,
        /// so a wider angle gives a shorter distance and stronger perspective.
        /// </summary>
        [Display(Name = nameof(Texts.SwapTransitionParameterFovName), Description = nameof(Texts.SwapTransitionParameterFovDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 179)]
        public Animation Fov { get; } = new(56.7380926, 0, 179.9, 0);

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }
        EasingType easingType = EasingType.Quad;

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }
        EasingMode easingMode = EasingMode.InOut;

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
        {
            return new SwapTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// Only Radius and Fov are animations; the other settings are plain properties.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Radius, Fov];
    }
}
