/*
 * Holds the settings a user edits for the flip transition. Direction, easing type and easing mode
 * are plain values whose setters go through Set, and field of view, fit and shadow are Animation
 * values that can change over the item. CreateTransition passes this same object to each new
 * FlipTransitionSource, which reads the properties again on every update, so later edits reach
 * transitions that already exist.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Transition
{
    class FlipTransitionParameter : TransitionParameterBase
    {
        /// <summary>
        /// Used as the starting Fov value and as the fallback in FlipTransitionSource when the
        /// evaluated Fov comes out as NaN.
        /// </summary>
        internal const double DefaultFov = 56.7380926;

        private FlipDirection direction;
        /// <summary>
        /// Defaults to Cubic easing in InOut mode, so the flip starts and ends slowly.
        /// </summary>
        private EasingType easingType = EasingType.Cubic;
        private EasingMode easingMode = EasingMode.InOut;

        [Display(Name = nameof(Texts.FlipTransitionParameterDirectionName), Description = nameof(Texts.FlipTransitionParameterDirectionDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public FlipDirection Direction { get => direction; set => Set(ref direction, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
        {
            return new FlipTransitionSource(devices, before, after, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Exposes the three Animation values to the base class. Direction and the easing
            // settings are not animated and are left out.
            return [Fov, Fit, Shadow];
        }

        [Display(Name = nameof(Texts.FlipTransitionParameterFovName), Description = nameof(Texts.FlipTransitionParameterFovDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 179)]
        public Animation Fov { get; } = new Animation(DefaultFov, 0, 179.9);

        [Display(Name = nameof(Texts.FlipTransitionParameterFitName), Description = nameof(Texts.FlipTransitionParameterFitDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Fit { get; } = new(100, 0, 100);

        [Display(Name = nameof(Texts.FlipTransitionParameterShadowName), Description = nameof(Texts.FlipTransitionParameterShadowDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Shadow { get; } = new Animation(50, 0, 100);
    }
}
