/*
 * Defines the none transition. Its parameter exposes a single setting, the overlay target picked
 * from a combo box, and passes itself with the before and after images to a NoneTransitionSource.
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
    internal class NoneTransitionParameter : TransitionParameterBase
    {
        /// <summary>
        /// Has no initializer, so it starts at the default value of TransitionTarget.
        /// </summary>
        TransitionTarget overlayTarget;
        [Display(Name = nameof(Texts.NoneTransitionParameterOverlayTargetName), Description = nameof(Texts.NoneTransitionParameterOverlayTargetDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TransitionTarget OverlayTarget { get => overlayTarget; set => Set(ref overlayTarget, value); }


        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
        {
            return new NoneTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// The overlay target is a plain enum, not an Animation, so there is nothing animatable to
        /// return.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }

    internal class NoneTransitionPlugin : ITransitionPlugin    
    {
        public string Name => Texts.NoneTransitionPluginName;
        /// <summary>
        /// Creates a new parameter object on each call.
        /// </summary>
        public ITransitionParameter CreateTransitionParameter()
        {
            return new NoneTransitionParameter();
        }
    }
}
