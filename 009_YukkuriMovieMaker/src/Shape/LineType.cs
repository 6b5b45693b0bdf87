/*
 * Internal choice of line kind: straight, quadratic Bezier or cubic Bezier. Values are implicit, 0
 * to 2 in order, so Straight is the default, and labels come from Texts by nameof keys.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    enum LineType
    {
        [Display(Name = nameof(Texts.LineTypeStraightName), Description = nameof(Texts.LineTypeStraightDesc), ResourceType = typeof(Texts))]
        Straight,
        [Display(Name = nameof(Texts.LineTypeQuadraticBezierName), Description = nameof(Texts.LineTypeQuadraticBezierDesc), ResourceType = typeof(Texts))]
        QuadraticBezier,
        [Display(Name = nameof(Texts.LineTypeCubicBezierName), Description = nameof(Texts.LineTypeCubicBezierDesc), ResourceType = typeof(Texts))]
        CubicBezier
    }
}
