/*
 * Holds the settings for the get-up transition: which image it acts on, which baseline it rises
 * from, and the easing type and mode. The defaults are the after image, the bottom baseline, and
 * Back easing in Out mode. It has no animated values, so GetAnimatables returns an empty set.
 * CreateTransition passes this object to each new GetUpTransitionSource. The backing fields are
 * declared last, but their initializers still run before any property is read.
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
    class GetUpTransitionParameter : TransitionParameterBase
    {
        [Display(Name = nameof(Texts.TransitionParameterTargetName), Description = nameof(Texts.TransitionParameterTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget Target { get => target; set => Set(ref target, value); }

        [Display(Name = nameof(Texts.GetUpTransitionParameterBaseName), Description = nameof(Texts.GetUpTransitionParameterBaseDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public GetUpBaseLine Base { get => baseLine; set => Set(ref baseLine, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType { get => easingType; set => Set(ref easingType, value); }

        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode { get => easingMode; set => Set(ref easingMode, value); }

        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
        {
            return new GetUpTransitionSource(devices, before, after, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Empty because every setting here is a single fixed value.
            return [];
        }

        /// <summary>
        /// Defaults: the after image, rising from the bottom, with Back easing in Out mode.
        /// </summary>
        private TransitionTarget target = TransitionTarget.After;
        private GetUpBaseLine baseLine = GetUpBaseLine.Bottom;
        private EasingType easingType = EasingType.Back;
        private EasingMode easingMode = EasingMode.Out;
    }
}
