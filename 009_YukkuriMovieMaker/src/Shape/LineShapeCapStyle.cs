/*
 * Internal choice of how a line's ends are capped: flat, square, round or triangle. Values are
 * implicit, 0 to 3 in declaration order, so Flat is the default, and inserting a member mid-list
 * shifts the numbers after it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    enum LineShapeCapStyle
    {
        [Display(Name = nameof(Texts.LineShapeCapStyleFlatName), Description = nameof(Texts.LineShapeCapStyleFlatDesc), ResourceType = typeof(Texts))]
        Flat,
        [Display(Name = nameof(Texts.LineShapeCapStyleSquareName), Description = nameof(Texts.LineShapeCapStyleSquareDesc), ResourceType = typeof(Texts))]
        Square,
        [Display(Name = nameof(Texts.LineShapeCapStyleRoundName), Description = nameof(Texts.LineShapeCapStyleRoundDesc), ResourceType = typeof(Texts))]
        Round,
        [Display(Name = nameof(Texts.LineShapeCapStyleTriangleName), Description = nameof(Texts.LineShapeCapStyleTriangleDesc), ResourceType = typeof(Texts))]
        Triangle
    }
}
