/*
 * Shapes a shape item can draw, labelled through Texts keys with an Order for list position. The
 * numbers fall into three blocks: 0 to 6 for the circle and polygons, 100 to 104 for the extra
 * outlines, and 201 and 202 for ConcentrationLine and Timer. Only Superformula carries YMM4Only
 * here, whereas MaskShapeType tags all of 100 to 104.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum ShapeType
    {
        /// <summary>
        /// Value 0, so Background is the default.
        /// </summary>
        [Display(Name = nameof(Texts.ShapeTypeBackgroundName), Description = nameof(Texts.ShapeTypeBackgroundDesc), Order = 0, ResourceType = typeof(Texts))]
        Background = 0,
        [Display(Name = nameof(Texts.ShapeTypeCircleName), Description = nameof(Texts.ShapeTypeCircleDesc), Order = 1, ResourceType = typeof(Texts))]
        Circle = 1,
        /// <summary>
        /// Triangle is 3 at Order 2 and Quadrilateral is 2 at Order 3. Sorting by Order puts
        /// Triangle first, while casting 2 gives Quadrilateral.
        /// </summary>
        [Display(Name = nameof(Texts.ShapeTypeTriangleName), Description = nameof(Texts.ShapeTypeTriangleDesc), Order = 2, ResourceType = typeof(Texts))]
        Triangle = 3,
        [Display(Name = nameof(Texts.ShapeTypeQuadrilateralName), Description = nameof(Texts.ShapeTypeQuadrilateralDesc), Order = 3, ResourceType = typeof(Texts))]
        Quadrilateral = 2,
        [Display(Name = nameof(Texts.ShapeTypePentagonName), Description = nameof(Texts.ShapeTypePentagonDesc), Order = 4, ResourceType = typeof(Texts))]
        Pentagon = 4,
        [Display(Name = nameof(Texts.ShapeTypeHexagonName), Description = nameof(Texts.ShapeTypeHexagonDesc), Order = 5, ResourceType = typeof(Texts))]
        Hexagon = 5,
        [Display(Name = nameof(Texts.ShapeTypeStarName), Description = nameof(Texts.ShapeTypeStarDesc), Order = 6, ResourceType = typeof(Texts))]
        Star = 6,
        [Display(Name = nameof(Texts.ShapeTypeRoundedRectangleName), Description = nameof(Texts.ShapeTypeRoundedRectangleDesc), Order = 100, ResourceType = typeof(Texts))]
        RoundedRectangle = 100,
        [Display(Name = nameof(Texts.ShapeTypeFanName), Description = nameof(Texts.ShapeTypeFanDesc), Order = 101, ResourceType = typeof(Texts))]
        Fan = 101,
        [Display(Name = nameof(Texts.ShapeTypeWedgeName), Description = nameof(Texts.ShapeTypeWedgeDesc), Order = 102, ResourceType = typeof(Texts))]
        Wedge = 102,
        [Display(Name = nameof(Texts.ShapeTypeArrowName), Description = nameof(Texts.ShapeTypeArrowDesc), Order = 103, ResourceType = typeof(Texts))]
        Arrow = 103,
        [Display(Name = nameof(Texts.ShapeTypeSuperformulaName), Description = nameof(Texts.ShapeTypeSuperformulaDesc), Order = 104, ResourceType = typeof(Texts))]
        [YMM4Only]
        Superformula = 104,
        /// <summary>
        /// No MaskShapeType member has 201 or 202, so these two have no mask counterpart when cast
        /// through int.
        /// </summary>
        [Display(Name = nameof(Texts.ShapeTypeConcentrationLineName), Description = nameof(Texts.ShapeTypeConcentrationLineDesc), Order = 201, ResourceType = typeof(Texts))]
        ConcentrationLine = 201,
        [Display(Name = nameof(Texts.ShapeTypeTimerName), Description = nameof(Texts.ShapeTypeTimerDesc), Order = 202, ResourceType = typeof(Texts))]
        Timer = 202,
    }
}
