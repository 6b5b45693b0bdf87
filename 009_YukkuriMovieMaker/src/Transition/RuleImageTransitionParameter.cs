/*
 * Holds the rule-image transition's two settings and passes itself to a RuleImageTransitionSource,
 * which builds the effect from the before and after images.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Rule-image wipe settings: the grey image that decides where the incoming picture appears
    /// first (dark parts first, or light parts first when reversed).
    /// </summary>
    internal class RuleImageTransitionParameter : TransitionParameterBase
    {
        /// <summary>
        /// Starts as an empty path, so no rule image is chosen until the user picks one.
        /// </summary>
        string filePath = string.Empty;
        [Display(Name = nameof(Texts.BitmapBrushParameterFilePathName), Description = nameof(Texts.BitmapBrushParameterFilePathDesc), ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Image, ShowThumbnail = true)]
        public string FilePath { get => filePath; set => Set(ref filePath, value); }

        /// <summary>
        /// False by default.
        /// </summary>
        bool isReversed;
        [Display(Name = nameof(Texts.RuleImageTransitionEffectIsReversedName), Description = nameof(Texts.RuleImageTransitionEffectIsReversedDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsReversed { get => isReversed; set => Set(ref isReversed, value); }

        /// <summary>
        /// The source gets this parameter object itself, not copies of FilePath and IsReversed.
        /// </summary>
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, Vortice.Direct2D1.ID2D1Image before, Vortice.Direct2D1.ID2D1Image after)
        {
            return new RuleImageTransitionSource(devices, before, after, this);
        }

        /// <summary>
        /// Neither setting is an Animation, so there is nothing to animate and the list is empty.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
