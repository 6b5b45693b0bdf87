/*
 * Defines a push transition whose parameter combines fixed easing choices with an animatable
 * Angle. The plugin creates the parameter, and the parameter hands itself with the before and
 * after images to a PushTransitionSource.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using Rect = Vortice.Mathematics.Rect;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Transition
{
    internal class PushTransitionParameter : TransitionParameterBase
    {
        EasingType easingType = EasingType.Sine;
        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }

        EasingMode easingMode = EasingMode.InOut;
        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }

        /// <summary>
        /// The slider shows one decimal place with a degree sign over -360 to 360. The Animation
        /// itself is constructed with 0 and the wider pair -100000 and 100000.
        /// </summary>
        [Display(Name = nameof(Texts.PushTransitionParameterAngleName), Description = nameof(Texts.PushTransitionParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// The source receives this parameter object itself rather than copies of its values.
        /// </summary>
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
        {
            return new PushTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// Angle is the only Animation here, so it is the sole entry. The easing settings are plain
        /// fields and are left out.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle];

    }

    [PrimaryPlugin]
    internal class PushTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.PushTransitionPluginName;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new PushTransitionParameter();
        }
    }
}
