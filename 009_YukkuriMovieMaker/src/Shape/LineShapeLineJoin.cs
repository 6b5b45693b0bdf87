/*
 * Internal choice of how a line's segments join at corners: miter, bevel, round, or MiterOrBevel.
 * Implicit values 0 to 3 make Miter the default, and inserting a member shifts the numbers after
 * it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    enum LineShapeLineJoin
    {
        [Display(Name = nameof(Texts.LineShapeLineJoinMiterName), Description = nameof(Texts.LineShapeLineJoinMiterDesc), ResourceType = typeof(Texts))]
        Miter,
        [Display(Name = nameof(Texts.LineShapeLineJoinBevelName), Description = nameof(Texts.LineShapeLineJoinBevelDesc), ResourceType = typeof(Texts))]
        Bevel,
        [Display(Name = nameof(Texts.LineShapeLineJoinRoundName), Description = nameof(Texts.LineShapeLineJoinRoundDesc), ResourceType = typeof(Texts))]
        Round,
        [Display(Name = nameof(Texts.LineShapeLineJoinMiterOrBevelName), Description = nameof(Texts.LineShapeLineJoinMiterOrBevelDesc), ResourceType = typeof(Texts))]
        MiterOrBevel
    }
}
