/*
 * Names which side of a transition an effect applies to, Before or After, with labels and
 * descriptions localized through Texts. Before is 0, so it is the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    enum TransitionTarget
    {
        [Display(Name = nameof(Texts.TransitionTargetBeforeName), Description = nameof(Texts.TransitionTargetBeforeDesc), ResourceType = typeof(Texts))]
        Before,
        [Display(Name = nameof(Texts.TransitionTargetAfterName), Description = nameof(Texts.TransitionTargetAfterDesc), ResourceType = typeof(Texts))]
        After,
    }
}
