/*
 * Two swap orbits, HalfCircle (0, the default) and FullCircle (1), whose Display Name and
 * Description share one Texts key.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    public enum SwapOrbit
    {
        [Display(Name = nameof(Texts.SwapOrbitHalfCircleName), Description = nameof(Texts.SwapOrbitHalfCircleName), ResourceType = typeof(Texts))]
        HalfCircle,
        [Display(Name = nameof(Texts.SwapOrbitFullCircleName), Description = nameof(Texts.SwapOrbitFullCircleName), ResourceType = typeof(Texts))]
        FullCircle,
    }
}
