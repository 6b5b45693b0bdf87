/*
 * Two line directions, Horizontal (0, the default) and Vertical (1); each Display Name and
 * Description share one Texts key.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    public enum RandomLineDirection
    {
        [Display(Name = nameof(Texts.RandomLineDirectionHorizontalName), Description = nameof(Texts.RandomLineDirectionHorizontalName), ResourceType = typeof(Texts))]
        Horizontal,
        [Display(Name = nameof(Texts.RandomLineDirectionVerticalName), Description = nameof(Texts.RandomLineDirectionVerticalName), ResourceType = typeof(Texts))]
        Vertical,
    }
}
