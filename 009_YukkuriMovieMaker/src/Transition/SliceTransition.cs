/*
 * Defines the user-editable settings of a slice transition and the plugin entry that exposes them.
 * The plugin hands out a settings object that holds three animated values (slice count, angle and
 * shift) plus enum choices for target, start, direction and easing. When a transition is needed,
 * that object builds a SliceTransitionSource from the before and after images together with
 * itself.
 */
using System.ComponentModel.DataAnnotations;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Animated values are get-only Animation instances, while the enum settings keep backing
    /// fields that are written through Set.
    /// </summary>
    class SliceTransitionParameter : TransitionParameterBase
    {
        [Display(Name = nameof(Texts.SliceTransitionParameterSlicesName), Description = nameof(Texts.SliceTransitionParameterSlicesDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 1, 10)]
        public Animation Slices { get; } = new(6, 1, 100);

        [Display(Name = nameof(Texts.SliceTransitionParameterAngleName), Description = nameof(Texts.SliceTransitionParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new(0, -100000, 100000);

        [Display(Name = nameof(Texts.TransitionParameterTargetName), Description = nameof(Texts.TransitionParameterTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget Target
        {
            get => target;
            set => Set(ref target, value);
        }
        /// <summary>
        /// This field is left uninitialised, so Target starts at the enum's default (zero) value,
        /// and the start field below does the same.
        /// </summary>
        private TransitionTarget target;

        [Display(Name = nameof(Texts.SliceTransitionParameterStartName), Description = nameof(Texts.SliceTransitionParameterStartName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SliceAnimationStart Start
        {
            get => start;
            set => Set(ref start, value);
        }
        private SliceAnimationStart start;

        [Display(Name = nameof(Texts.SliceTransitionParameterDirectionName), Description = nameof(Texts.SliceTransitionParameterDirectionName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SliceAnimationDirection Direction
        {
            get => direction;
            set => Set(ref direction, value);
        }
        /// <summary>
        /// Unlike target and start, this field is explicitly initialised, here to Alternating.
        /// </summary>
        private SliceAnimationDirection direction = SliceAnimationDirection.Alternating;

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }
        /// <summary>
        /// Together with easingMode below, this makes the default easing Cubic in-out.
        /// </summary>
        EasingType easingType = EasingType.Cubic;

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }
        EasingMode easingMode = EasingMode.InOut;

        [Display(Name = nameof(Texts.SliceTransitionParameterShiftName), Description = nameof(Texts.SliceTransitionParameterShiftName), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Shift { get; } = new(0, 0, 100000);

        /// <summary>
        /// Only the three Animation properties are returned, so the enum settings are not treated
        /// as animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Slices, Angle, Shift];

        /// <summary>
        /// This passes this parameter instance along with both images to the new source.
        /// </summary>
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after) => new SliceTransitionSource(devices, before, after, this);
    }
    class SliceTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.SliceTransitionPluginName;

        /// <summary>
        /// Each call returns a fresh parameter object with the defaults above, so separate
        /// transitions do not share settings.
        /// </summary>
        public ITransitionParameter CreateTransitionParameter() => new SliceTransitionParameter();
    }
}
