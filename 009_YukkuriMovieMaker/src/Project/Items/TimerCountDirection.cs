/*
 * Whether the timer counts up or down. CountUp is implicitly 0 and so the default, and labels are
 * looked up from Texts by nameof keys.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum TimerCountDirection
    {
        [Display(Name = nameof(Texts.TimerCountDirectionCountUpName), Description = nameof(Texts.TimerCountDirectionCountUpDesc), ResourceType = typeof(Texts))]
        CountUp,
        [Display(Name = nameof(Texts.TimerCountDirectionCountDownName), Description = nameof(Texts.TimerCountDirectionCountDownDesc), ResourceType = typeof(Texts))]
        CountDown
    }
}
