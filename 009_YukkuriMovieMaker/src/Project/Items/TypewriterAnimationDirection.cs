/*
 * Where a typewriter animation starts: from the first end, from the last end, or in random order.
 * Explicit values 0 to 2 make FromFirst the default, and labels come from Texts by nameof keys.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum TypewriterAnimationDirection
    {
        [Display(Name = nameof(Texts.TypewriterAnimationDirectionFromFirstName), Description = nameof(Texts.TypewriterAnimationDirectionFromFirstDesc), ResourceType = typeof(Texts))]
        FromFirst = 0,
        [Display(Name = nameof(Texts.TypewriterAnimationDirectionFromLastName), Description = nameof(Texts.TypewriterAnimationDirectionFromLastDesc), ResourceType = typeof(Texts))]
        FromLast = 1,
        [Display(Name = nameof(Texts.TypewriterAnimationDirectionRandomName), Description = nameof(Texts.TypewriterAnimationDirectionRandomDesc), ResourceType = typeof(Texts))]
        Random = 2,
    }
}
