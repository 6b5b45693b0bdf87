/*
 * Shapes a mask can take, each with a localized Display label and an Order that sets list position
 * independently of the member's number. Names and numbers match ShapeType wherever both enums have
 * the member. Casting through int therefore maps MaskShapeType.Star (6) to ShapeType.Star (6).
 * ShapeType values with no counterpart here, such as Timer (202), cast to an undefined
 * MaskShapeType value.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum MaskShapeType
    {
        /// <summary>
        /// Value 0 makes Background the default.
        /// </summary>
        [Display(Name = nameof(Texts.MaskShapeTypeBackgroundName), Description = nameof(Texts.MaskShapeTypeBackgroundDesc), Order = 0, ResourceType = typeof(Texts))]
        Background = 0,
        [Display(Name = nameof(Texts.MaskShapeTypeCircleName), Description = nameof(Texts.MaskShapeTypeCircleDesc), Order = 1, ResourceType = typeof(Texts))]
        Circle = 1,
        /// <summary>
        /// Triangle is 3 but has Order 2, while Quadrilateral below is 2 with Order 3. A list
        /// sorted by Order shows Triangle first, yet (MaskShapeType)2 is Quadrilateral, so
        /// reordering the list must not change either number.
        /// </summary>
        [Display(Name = nameof(Texts.MaskShapeTypeTriangleName), Description = nameof(Texts.MaskShapeTypeTriangleDesc), Order = 2, ResourceType = typeof(Texts))]
        Triangle = 3,
        [Display(Name = nameof(Texts.MaskShapeTypeQuadrilateralName), Description = nameof(Texts.MaskShapeTypeQuadrilateralDesc), Order = 3, ResourceType = typeof(Texts))]
        Quadrilateral = 2,
        [Display(Name = nameof(Texts.MaskShapeTypePentagonName), Description = nameof(Texts.MaskShapeTypePentagonDesc), Order = 4, ResourceType = typeof(Texts))]
        Pentagon = 4,
        [Display(Name = nameof(Texts.MaskShapeTypeHexagonName), Description = nameof(Texts.MaskShapeTypeHexagonDesc), Order = 5, ResourceType = typeof(Texts))]
        Hexagon = 5,
        [Display(Name = nameof(Texts.MaskShapeTypeStarName), Description = nameof(Texts.MaskShapeTypeStarDesc), Order = 6, ResourceType = typeof(Texts))]
        Star = 6,
        /// <summary>
        /// Members from 100 up form a second block with matching Order values, and every one of
        /// them carries YMM4Only; 7 to 99 are unused.
        /// </summary>
        [Display(Name = nameof(Texts.MaskShapeTypeRoundedRectangleName), Description = nameof(Texts.MaskShapeTypeRoundedRectangleDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        RoundedRectangle = 100,
        [Display(Name = nameof(Texts.MaskShapeTypeFanName), Description = nameof(Texts.MaskShapeTypeFanDesc), Order = 101, ResourceType = typeof(Texts))]
        [YMM4Only]
        Fan = 101,
        [Display(Name = nameof(Texts.MaskShapeTypeWedgeName), Description = nameof(Texts.MaskShapeTypeWedgeDesc), Order = 102, ResourceType = typeof(Texts))]
        [YMM4Only]
        Wedge = 102,
        [Display(Name = nameof(Texts.MaskShapeTypeArrowName), Description = nameof(Texts.MaskShapeTypeArrowDesc), Order = 103, ResourceType = typeof(Texts))]
        [YMM4Only]
        Arrow = 103,
        [Display(Name = nameof(Texts.MaskShapeTypeSuperformulaName), Description = nameof(Texts.MaskShapeTypeSuperformulaDesc), Order = 104, ResourceType = typeof(Texts))]
        [YMM4Only]
        Superformula = 104,
    }
}
