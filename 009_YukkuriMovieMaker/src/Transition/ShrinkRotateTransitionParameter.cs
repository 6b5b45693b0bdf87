using System.ComponentModel.DataAnnotations;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Settings of the shrink-and-rotate transition, read by ShrinkRotateTransitionSource
    /// (Target, EasingType, EasingMode, Angle, FadeStart). The localized texts have no entries
    /// for its own fields, so their names are written here.
    /// </summary>
    internal class ShrinkRotateTransitionParameter : TransitionParameterBase
    {
        TransitionTarget target;
        EasingType easingType = EasingType.Cubic;
        EasingMode easingMode = EasingMode.InOut;

        [Display(Name = nameof(Texts.TransitionParameterTargetName), Description = nameof(Texts.TransitionParameterTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget Target { get => target; set => Set(ref target, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }

        /// <summary>Degrees turned by the time the picture has shrunk away.</summary>
        [Display(Name = "回転角度", Description = "縮小し切るまでに回転する角度")]
        [AnimationSlider("F1", "°", -720, 720)]
        public Animation Angle { get; } = new Animation(360, -100000, 100000);

        /// <summary>Percent of the shrink after which the picture fades out; 100 disables the fade.</summary>
        [Display(Name = "フェード開始", Description = "縮小がこの割合を超えるとフェードアウトを始める")]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation FadeStart { get; } = new Animation(100, 0, 100);

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
            => new ShrinkRotateTransitionSource(devices, before, after, this);

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle, FadeStart];
    }

    /// <summary>
    /// Registers the shrink-and-rotate transition in the basic transition group.
    /// </summary>
    internal class ShrinkRotateTransitionPlugin : ITransitionPlugin
    {
        public string Name => "縮小回転";

        public string DefaultGroupName => Texts.TransitionGroupBasicName;

        public int DefaultOrder => 160;

        public ITransitionParameter CreateTransitionParameter() => new ShrinkRotateTransitionParameter();
    }
}
