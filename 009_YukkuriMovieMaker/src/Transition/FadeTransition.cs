/*
 * Defines a fade transition. The plugin supplies a localized name and a fresh parameter object.
 * That parameter's easing type and mode, chosen from combo boxes, go with the before and after
 * images into a FadeTransitionSource.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using Rect = Vortice.Mathematics.Rect;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Transition
{
    internal class FadeTransitionParameter : TransitionParameterBase
    {
        /// <summary>
        /// Starts as Sine, paired with InOut by default. Both settings are plain fields rather than
        /// Animation values, so each parameter object holds one fixed easing.
        /// </summary>
        EasingType easingType = EasingType.Sine;
        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }

        EasingMode easingMode = EasingMode.InOut;
        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }


        /// <summary>
        /// The source receives this parameter object itself rather than copies of its easing
        /// values.
        /// </summary>
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
        {
            return new FadeTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// Empty because neither easing setting is an Animation, so this parameter has nothing to
        /// list as animatable.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }

    internal class FadeTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.FadeTransitionPluginName;

        /// <summary>
        /// Returns a new instance on each call, so two transitions do not share one parameter
        /// object.
        /// </summary>
        public ITransitionParameter CreateTransitionParameter()
        {
            return new FadeTransitionParameter();
        }
    }
}
