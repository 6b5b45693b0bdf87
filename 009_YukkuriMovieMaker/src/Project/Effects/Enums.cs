/*
 * Declares the option enumerations that effect settings choose from, and attaches display metadata
 * to every member. Each Display attribute names a resource key, with nameof keeping the key in
 * step with the Texts property, and sets ResourceType to Texts. DisplayAttribute.GetName and
 * GetDescription then return localized strings instead of the member identifiers. No member has
 * behaviour of its own. What matters for callers is the underlying integer values, most of them
 * implicit, and which members carry the extra YMM4Only marker.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Without an access modifier this enum is internal to the assembly, like the other unmarked
    /// enums here. Its members take implicit values 0 to 4, from Origin to Custom.
    /// </summary>
    enum CenterPointVertical
    {
        /// <summary>
        /// Order runs from 1 to 5 and follows declaration order, so DisplayAttribute.GetOrder sorts
        /// the members as they are declared. Order is a separate number from the enum value, which
        /// starts at 0.
        /// </summary>
        [Display(Name = nameof(Texts.CenterPointVerticalOriginName), Description = nameof(Texts.CenterPointVerticalOriginDesc), ResourceType = typeof(Texts), Order = 1)]
        Origin,
        [Display(Name = nameof(Texts.CenterPointVerticalTopName), Description = nameof(Texts.CenterPointVerticalTopDesc), ResourceType = typeof(Texts), Order = 2)]
        Top,
        [Display(Name = nameof(Texts.CenterPointVerticalCenterName), Description = nameof(Texts.CenterPointVerticalCenterDesc), ResourceType = typeof(Texts), Order = 3)]
        Center,
        [Display(Name = nameof(Texts.CenterPointVerticalBottomName), Description = nameof(Texts.CenterPointVerticalBottomDesc), ResourceType = typeof(Texts), Order = 4)]
        Bottom,
        [Display(Name = nameof(Texts.CenterPointVerticalCustomName), Description = nameof(Texts.CenterPointVerticalCustomDesc), ResourceType = typeof(Texts), Order = 5)]
        Custom,
    }
    /// <summary>
    /// Horizontal anchor of the centre point; the exo export writes the member number as track0,
    /// so the order matches CenterPointVertical (Origin first, Custom last).
    /// </summary>
    enum CenterPointHorizontal
    {
        /// <summary>
        /// Origin is value 0 and Custom is value 4, matching the vertical enum member for member.
        /// Keep the two enums the same length and order.
        /// </summary>
        [Display(Name = nameof(Texts.CenterPointHorizontalOriginName), Description = nameof(Texts.CenterPointHorizontalOriginDesc), ResourceType = typeof(Texts), Order = 1)]
        Origin,
        [Display(Name = nameof(Texts.CenterPointHorizontalLeftName), Description = nameof(Texts.CenterPointHorizontalLeftDesc), ResourceType = typeof(Texts), Order = 2)]
        Left,
        [Display(Name = nameof(Texts.CenterPointHorizontalCenterName), Description = nameof(Texts.CenterPointHorizontalCenterDesc), ResourceType = typeof(Texts), Order = 3)]
        Center,
        [Display(Name = nameof(Texts.CenterPointHorizontalRightName), Description = nameof(Texts.CenterPointHorizontalRightDesc), ResourceType = typeof(Texts), Order = 4)]
        Right,
        [Display(Name = nameof(Texts.CenterPointHorizontalCustomName), Description = nameof(Texts.CenterPointHorizontalCustomDesc), ResourceType = typeof(Texts), Order = 5)]
        Custom,
    }
    /// <summary>
    /// The single combined anchor of older projects, read only through CenterPointEffect.Mode.
    /// </summary>
    enum CenterPointMode
    {
        /// <summary>
        /// These members carry no Order, so GetOrder returns null for them. Values run row by row:
        /// the top row is 1 to 3, the centre row 4 to 6 and the bottom row 7 to 9, each left to
        /// right, with Custom at 0. For example, RightCenter is 6.
        /// </summary>
        [Display(Name = nameof(Texts.CenterPointModeCustomName), Description = nameof(Texts.CenterPointModeCustomDesc), ResourceType = typeof(Texts))]
        Custom,
        [Display(Name = nameof(Texts.CenterPointModeLeftTopName), Description = nameof(Texts.CenterPointModeLeftTopDesc), ResourceType = typeof(Texts))]
        LeftTop,
        [Display(Name = nameof(Texts.CenterPointModeCenterTopName), Description = nameof(Texts.CenterPointModeCenterTopDesc), ResourceType = typeof(Texts))]
        CenterTop,
        [Display(Name = nameof(Texts.CenterPointModeRightTopName), Description = nameof(Texts.CenterPointModeRightTopDesc), ResourceType = typeof(Texts))]
        RightTop,
        [Display(Name = nameof(Texts.CenterPointModeLeftCenterName), Description = nameof(Texts.CenterPointModeLeftCenterDesc), ResourceType = typeof(Texts))]
        LeftCenter,
        [Display(Name = nameof(Texts.CenterPointModeCenterCenterName), Description = nameof(Texts.CenterPointModeCenterCenterDesc), ResourceType = typeof(Texts))]
        CenterCenter,
        [Display(Name = nameof(Texts.CenterPointModeRightCenterName), Description = nameof(Texts.CenterPointModeRightCenterDesc), ResourceType = typeof(Texts))]
        RightCenter,
        [Display(Name = nameof(Texts.CenterPointModeLeftBottomName), Description = nameof(Texts.CenterPointModeLeftBottomDesc), ResourceType = typeof(Texts))]
        LeftBottom,
        [Display(Name = nameof(Texts.CenterPointModeCenterBottomName), Description = nameof(Texts.CenterPointModeCenterBottomDesc), ResourceType = typeof(Texts))]
        CenterBottom,
        [Display(Name = nameof(Texts.CenterPointModeRightBottomName), Description = nameof(Texts.CenterPointModeRightBottomDesc), ResourceType = typeof(Texts))]
        RightBottom,
    }
    /// <summary>
    /// This enum is public, unlike the internal centre-point enums above. Its values are RGB 0, YUV
    /// 1, YUVIgnoreLuma 2 and CIEDE2000 3.
    /// </summary>
    public enum ChromakeyDistanceMode
    {
        [Display(Name = nameof(Texts.ChromakeyDistanceModeRGBName), Description = nameof(Texts.ChromakeyDistanceModeRGBName), ResourceType = typeof(Texts))]
        RGB,
        [Display(Name = nameof(Texts.ChromakeyDistanceModeYUVName), Description = nameof(Texts.ChromakeyDistanceModeYUVName), ResourceType = typeof(Texts))]
        YUV,
        [Display(Name = nameof(Texts.ChromakeyDistanceModeYUVIgnoreLumaName), Description = nameof(Texts.ChromakeyDistanceModeYUVIgnoreLumaName), ResourceType = typeof(Texts))]
        YUVIgnoreLuma,
        [Display(Name = nameof(Texts.ChromakeyDistanceModeCIEDE2000Name), Description = nameof(Texts.ChromakeyDistanceModeCIEDE2000Name), ResourceType = typeof(Texts))]
        CIEDE2000,
    }
    /// <summary>
    /// Move, Scale and Rotate are 0, 1 and 2. Every member sets Name only, so GetDescription
    /// returns null for each of them.
    /// </summary>
    enum DisplacementMapTransformMode
    {
        [Display(Name = nameof(Texts.DisplacementMapTransformModeMove), ResourceType = typeof(Texts))]
        Move,
        [Display(Name = nameof(Texts.DisplacementMapTransformModeScale), ResourceType = typeof(Texts))]
        Scale,
        [Display(Name = nameof(Texts.DisplacementMapTransformModeRotate), ResourceType = typeof(Texts))]
        Rotate,
    }
    /// <summary>
    /// All is value 0 and comes before the four single sides, which are 1 to 4 in the order Top,
    /// Bottom, Left, Right.
    /// </summary>
    enum FrameLineType
    {
        [Display(Name = nameof(Texts.FrameLineTypeAllName), Description = nameof(Texts.FrameLineTypeAllDesc), ResourceType = typeof(Texts))]
        All,
        [Display(Name = nameof(Texts.FrameLineTypeTopName), Description = nameof(Texts.FrameLineTypeTopDesc), ResourceType = typeof(Texts))]
        Top,
        [Display(Name = nameof(Texts.FrameLineTypeBottomName), Description = nameof(Texts.FrameLineTypeBottomDesc), ResourceType = typeof(Texts))]
        Bottom,
        [Display(Name = nameof(Texts.FrameLineTypeLeftName), Description = nameof(Texts.FrameLineTypeLeftDesc), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.FrameLineTypeRightName), Description = nameof(Texts.FrameLineTypeRightDesc), ResourceType = typeof(Texts))]
        Right,
    }
    /// <summary>
    /// Only Convex has an explicit value. Linear is 0 and Round is 1, so no member has value 2.
    /// </summary>
    public enum GradientType
    {
        [Display(Name = nameof(Texts.GradientTypeLinearName), Description = nameof(Texts.GradientTypeLinearDesc), ResourceType = typeof(Texts))]
        Linear,
        [Display(Name = nameof(Texts.GradientTypeRoundName), Description = nameof(Texts.GradientTypeRoundDesc), ResourceType = typeof(Texts))]
        Round,
        /// <summary>
        /// The explicit 3 sets Convex's value directly. Casting 2 to GradientType gives a value
        /// that no member names.
        /// </summary>
        [Display(Name = nameof(Texts.GradientTypeConvexName), Description = nameof(Texts.GradientTypeConvexDesc), ResourceType = typeof(Texts))]
        Convex = 3,
    }
    /// <summary>
    /// Triangle, Rectangle and Rhombus take implicit values 0, 1 and 2.
    /// </summary>
    public enum HalfToneLayout
    {
        [Display(Name = nameof(Texts.HalfToneLayoutTriangleName), Description = nameof(Texts.HalfToneLayoutTriangleDesc), ResourceType = typeof(Texts))]
        Triangle,
        [Display(Name = nameof(Texts.HalfToneLayoutRectangleName), Description = nameof(Texts.HalfToneLayoutRectangleDesc), ResourceType = typeof(Texts))]
        Rectangle,
        [Display(Name = nameof(Texts.HalfToneLayoutRhombusName), Description = nameof(Texts.HalfToneLayoutRhombusDesc), ResourceType = typeof(Texts))]
        Rhombus,
    }
    /// <summary>
    /// Erode is 0 and Dilate is 1, so a default-initialised field of this type holds Erode.
    /// </summary>
    public enum MorphologyEffectMode
    {
        [Display(Name = nameof(Texts.MorphologyEffectModeErodeName), Description = nameof(Texts.MorphologyEffectModeErodeDesc), ResourceType = typeof(Texts))]
        Erode,
        [Display(Name = nameof(Texts.MorphologyEffectModeDilateName), Description = nameof(Texts.MorphologyEffectModeDilateDesc), ResourceType = typeof(Texts))]
        Dilate,
    }
    /// <summary>
    /// Values run 0 to 5 in declaration order: Circle, Triangle, Rectangle, Hexagon, Delaunay,
    /// Voronoi. Reordering the members changes these numbers.
    /// </summary>
    public enum MosaicType
    {
        /// <summary>
        /// The YMM4Only marker sits alongside Display, so code that reads one attribute does not
        /// see the other. The marker appears on every member except Rectangle.
        /// </summary>
        [Display(Name = nameof(Texts.MosaicTypeCircleName), Description = nameof(Texts.MosaicTypeCircleDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Circle,
        [Display(Name = nameof(Texts.MosaicTypeTriangleName), Description = nameof(Texts.MosaicTypeTriangleDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Triangle,
        /// <summary>
        /// Rectangle is the one member without the YMM4Only marker.
        /// </summary>
        [Display(Name = nameof(Texts.MosaicTypeRectangleName), Description = nameof(Texts.MosaicTypeRectangleDesc), ResourceType = typeof(Texts))]
        Rectangle,
        [Display(Name = nameof(Texts.MosaicTypeHexagonName), Description = nameof(Texts.MosaicTypeHexagonDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Hexagon,
        [Display(Name = nameof(Texts.MosaicTypeDelaunayName), Description = nameof(Texts.MosaicTypeDelaunayDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Delaunay,
        [Display(Name = nameof(Texts.MosaicTypeVoronoiName), Description = nameof(Texts.MosaicTypeVoronoiDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Voronoi,
    }

    /// <summary>
    /// Background is 0 and CurrentItem is 1. Neither member sets a Description.
    /// </summary>
    public enum MotionTrackingTarget
    {
        [Display(Name = nameof(Texts.MotionTrackingTargetBackgroundName), ResourceType = typeof(Texts))]
        Background,
        [Display(Name = nameof(Texts.MotionTrackingTargetCurrentItemName), ResourceType = typeof(Texts))]
        CurrentItem,
    }

    /// <summary>
    /// The values have gaps. Fractal is 0 and Random is 3, and the YMM4Only members start at 100.
    /// </summary>
    public enum NoiseType
    {
        [Display(Name = nameof(Texts.NoiseTypeFractalName), Description = nameof(Texts.NoiseTypeFractalDesc), ResourceType = typeof(Texts))]
        Fractal,
        /// <summary>
        /// Random is 3, so 1 and 2 are unused. Fractal and Random are the only members without the
        /// YMM4Only marker.
        /// </summary>
        [Display(Name = nameof(Texts.NoiseTypeRandomName), Description = nameof(Texts.NoiseTypeRandomDesc), ResourceType = typeof(Texts))]
        Random = 3,
        /// <summary>
        /// Block is set to 100, and each later member counts up from it: Perlin 101, Cellular 102,
        /// Voronoi 103, Simplex 104 and Curl 105. Inserting a member after Block would shift every
        /// value below it.
        /// </summary>
        [Display(Name = nameof(Texts.NoiseTypeBlockName), Description = nameof(Texts.NoiseTypeBlockDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Block = 100,
        [Display(Name = nameof(Texts.NoiseTypePerlinName), Description = nameof(Texts.NoiseTypePerlinDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Perlin,
        [Display(Name = nameof(Texts.NoiseTypeCellularName), Description = nameof(Texts.NoiseTypeCellularDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Cellular,
        [Display(Name = nameof(Texts.NoiseTypeVoronoiName), Description = nameof(Texts.NoiseTypeVoronoiDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Voronoi,
        [Display(Name = nameof(Texts.NoiseTypeSimplexName), Description = nameof(Texts.NoiseTypeSimplexDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Simplex,
        [Display(Name = nameof(Texts.NoiseTypeCurlName), Description = nameof(Texts.NoiseTypeCurlDesc), ResourceType = typeof(Texts))]
        [ItemEditor.YMM4Only]
        Curl,
    }

    /// <summary>
    /// Front is 0 and Back is 1, so a default-initialised value is Front.
    /// </summary>
    public enum RenderPlacement
    {
        /// <summary>
        /// Inside the enum, nameof(Front) is just the string "Front", so the resource key is the
        /// member name itself rather than a Texts property checked by the compiler.
        /// </summary>
        [Display(Name = nameof(Front), ResourceType = typeof(Texts))]
        Front,
        [Display(Name = nameof(Back), ResourceType = typeof(Texts))]
        Back,
    }

    /// <summary>
    /// Center comes first here, with value 0, while Custom is last, with value 5. This order
    /// differs from the centre-point enums, which put Origin first.
    /// </summary>
    enum SkewCenterPoint
    {
        [Display(Name = nameof(Texts.SkewCenterPointCenterName), Description = nameof(Texts.SkewCenterPointCenterDesc), ResourceType = typeof(Texts))]
        Center,
        [Display(Name = nameof(Texts.SkewCenterPointTopName), Description = nameof(Texts.SkewCenterPointTopDesc), ResourceType = typeof(Texts))]
        Top,
        [Display(Name = nameof(Texts.SkewCenterPointBottomName), Description = nameof(Texts.SkewCenterPointBottomDesc), ResourceType = typeof(Texts))]
        Bottom,
        [Display(Name = nameof(Texts.SkewCenterPointLeftName), Description = nameof(Texts.SkewCenterPointLeftDesc), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.SkewCenterPointRightName), Description = nameof(Texts.SkewCenterPointRightDesc), ResourceType = typeof(Texts))]
        Right,
        [Display(Name = nameof(Texts.SkewCenterPointCustomName), Description = nameof(Texts.SkewCenterPointCustomDesc), ResourceType = typeof(Texts))]
        Custom,
    }
    /// <summary>
    /// Top, Bottom, Left and Right are 0 to 3. That is the same relative order as the single-side
    /// members of FrameLineType, but those are offset by one because All is 0 there.
    /// </summary>
    enum TopBottomLeftRight
    {
        [Display(Name = nameof(Texts.TopBottomLeftRightTopName), Description = nameof(Texts.TopBottomLeftRightTopDesc), ResourceType = typeof(Texts))]
        Top,
        [Display(Name = nameof(Texts.TopBottomLeftRightBottomName), Description = nameof(Texts.TopBottomLeftRightBottomDesc), ResourceType = typeof(Texts))]
        Bottom,
        [Display(Name = nameof(Texts.TopBottomLeftRightLeftName), Description = nameof(Texts.TopBottomLeftRightLeftDesc), ResourceType = typeof(Texts))]
        Left,
        [Display(Name = nameof(Texts.TopBottomLeftRightRightName), Description = nameof(Texts.TopBottomLeftRightRightDesc), ResourceType = typeof(Texts))]
        Right,
    }
}
