// Stand-in for Vortice.Direct2D1 (not served by NuGet here): the COM wrapper classes the project calls; it draws nothing.
// Objects are only ever created by the OS in the real library, so every creating call here fails
// (PlatformNotSupportedException); plain data (sizes, property values) is kept and read back.
using System.Numerics;
using SharpGen.Runtime;
using Vortice.DCommon;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

internal static class NotAvailable
{
    internal static PlatformNotSupportedException Error() => new("Direct2D is not available on this platform (stand-in).");
}

public partial class ID2D1Resource : ComObject
{
    public ID2D1Resource(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1Factory Factory => throw NotAvailable.Error();
}

public partial class ID2D1Image : ID2D1Resource { public ID2D1Image(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1Bitmap : ID2D1Image
{
    public ID2D1Bitmap(IntPtr nativePtr) : base(nativePtr) { }
    public Size Size => default;
    public SizeI PixelSize => default;
    public PixelFormat PixelFormat => default;
    public void GetDpi(out float dpiX, out float dpiY) { dpiX = 96; dpiY = 96; }
    public void CopyFromBitmap(ID2D1Bitmap bitmap) => throw NotAvailable.Error();
    public void CopyFromBitmap(Int2 destPoint, ID2D1Bitmap bitmap, RawRect srcRect) => throw NotAvailable.Error();
    public void CopyFromMemory(IntPtr data, int pitch) => throw NotAvailable.Error();
    public void CopyFromMemory(byte[] data, int pitch) => throw NotAvailable.Error();
    public void CopyFromMemory(RawRect destinationRect, IntPtr data, int pitch) => throw NotAvailable.Error();
    public void CopyFromRenderTarget(ID2D1RenderTarget renderTarget) => throw NotAvailable.Error();
}

public partial class ID2D1Bitmap1 : ID2D1Bitmap
{
    public ID2D1Bitmap1(IntPtr nativePtr) : base(nativePtr) { }
    public BitmapOptions Options => default;
    public ID2D1ColorContext? ColorContext => null;
    public Vortice.DXGI.IDXGISurface Surface => throw NotAvailable.Error();
    public MappedRectangle Map(MapOptions options) => throw NotAvailable.Error();
    public void Unmap() => throw NotAvailable.Error();
}

public partial class ID2D1ColorContext : ID2D1Resource
{
    public ID2D1ColorContext(IntPtr nativePtr) : base(nativePtr) { }
    public ColorSpace ColorSpace => default;
}

public partial class ID2D1ColorContext1 : ID2D1ColorContext
{
    public ID2D1ColorContext1(IntPtr nativePtr) : base(nativePtr) { }
    public Vortice.DXGI.ColorSpaceType DXGIColorSpace => default;
}

public partial class ID2D1CommandList : ID2D1Image
{
    public ID2D1CommandList(IntPtr nativePtr) : base(nativePtr) { }
    public void Close() => throw NotAvailable.Error();
}

public partial class ID2D1Layer : ID2D1Resource { public ID2D1Layer(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1Brush : ID2D1Resource
{
    public ID2D1Brush(IntPtr nativePtr) : base(nativePtr) { }
    public float Opacity { get; set; } = 1;
    public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
}

public partial class ID2D1SolidColorBrush : ID2D1Brush
{
    public ID2D1SolidColorBrush(IntPtr nativePtr) : base(nativePtr) { }
    public Color4 Color { get; set; }
}

public partial class ID2D1BitmapBrush : ID2D1Brush
{
    public ID2D1BitmapBrush(IntPtr nativePtr) : base(nativePtr) { }
    public ExtendMode ExtendModeX { get; set; }
    public ExtendMode ExtendModeY { get; set; }
    public BitmapInterpolationMode InterpolationMode { get; set; }
    public ID2D1Bitmap? Bitmap { get; set; }
}

public partial class ID2D1BitmapBrush1 : ID2D1BitmapBrush
{
    public ID2D1BitmapBrush1(IntPtr nativePtr) : base(nativePtr) { }
    public InterpolationMode InterpolationMode1 { get; set; }
}

public partial class ID2D1ImageBrush : ID2D1Brush
{
    public ID2D1ImageBrush(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1Image? Image { get; set; }
    public ExtendMode ExtendModeX { get; set; }
    public ExtendMode ExtendModeY { get; set; }
    public InterpolationMode InterpolationMode { get; set; }
    public RawRectF SourceRectangle { get; set; }
}

public partial class ID2D1GradientStopCollection : ID2D1Resource
{
    public ID2D1GradientStopCollection(IntPtr nativePtr) : base(nativePtr) { }
    public int GradientStopCount => 0;
}

public partial class ID2D1LinearGradientBrush : ID2D1Brush
{
    public ID2D1LinearGradientBrush(IntPtr nativePtr) : base(nativePtr) { }
    public Vector2 StartPoint { get; set; }
    public Vector2 EndPoint { get; set; }
}

public partial class ID2D1RadialGradientBrush : ID2D1Brush
{
    public ID2D1RadialGradientBrush(IntPtr nativePtr) : base(nativePtr) { }
    public Vector2 Center { get; set; }
    public Vector2 GradientOriginOffset { get; set; }
    public float RadiusX { get; set; }
    public float RadiusY { get; set; }
}

public partial class ID2D1StrokeStyle : ID2D1Resource
{
    public ID2D1StrokeStyle(IntPtr nativePtr) : base(nativePtr) { }
    public CapStyle StartCap => default;
    public CapStyle EndCap => default;
    public CapStyle DashCap => default;
    public LineJoin LineJoin => default;
    public float MiterLimit => 10;
    public DashStyle DashStyle => default;
    public float DashOffset => 0;
}

public partial class ID2D1StrokeStyle1 : ID2D1StrokeStyle
{
    public ID2D1StrokeStyle1(IntPtr nativePtr) : base(nativePtr) { }
    public StrokeTransformType StrokeTransformType => default;
}

public partial class ID2D1Geometry : ID2D1Resource
{
    public ID2D1Geometry(IntPtr nativePtr) : base(nativePtr) { }
    public RawRectF GetBounds() => throw NotAvailable.Error();
    public RawRectF GetBounds(Matrix3x2 worldTransform) => throw NotAvailable.Error();
    public RawRectF GetWidenedBounds(float strokeWidth, ID2D1StrokeStyle? strokeStyle, Matrix3x2 worldTransform, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public bool FillContainsPoint(Vector2 point, Matrix3x2 worldTransform, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public bool FillContainsPoint(Vector2 point, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public bool StrokeContainsPoint(Vector2 point, float strokeWidth, ID2D1StrokeStyle? strokeStyle, Matrix3x2 worldTransform, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public GeometryRelation CompareWithGeometry(ID2D1Geometry inputGeometry, Matrix3x2? inputGeometryTransform, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public void CombineWithGeometry(ID2D1Geometry inputGeometry, CombineMode combineMode, Matrix3x2? inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void CombineWithGeometry(ID2D1Geometry inputGeometry, CombineMode combineMode, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void Outline(Matrix3x2? worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void Outline(ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void Simplify(GeometrySimplificationOption simplificationOption, Matrix3x2? worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void Widen(float strokeWidth, ID2D1StrokeStyle? strokeStyle, Matrix3x2? worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public float ComputeArea(Matrix3x2? worldTransform = null, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public float ComputeLength(Matrix3x2? worldTransform = null, float flatteningTolerance = 0.25f) => throw NotAvailable.Error();
    public Vector2 ComputePointAtLength(float length, Matrix3x2? worldTransform, float flatteningTolerance, out Vector2 unitTangentVector) => throw NotAvailable.Error();
}

public partial class ID2D1RectangleGeometry : ID2D1Geometry { public ID2D1RectangleGeometry(IntPtr nativePtr) : base(nativePtr) { } public RawRectF Rect => default; }
public partial class ID2D1RoundedRectangleGeometry : ID2D1Geometry { public ID2D1RoundedRectangleGeometry(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1EllipseGeometry : ID2D1Geometry { public ID2D1EllipseGeometry(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1GeometryGroup : ID2D1Geometry { public ID2D1GeometryGroup(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1TransformedGeometry : ID2D1Geometry { public ID2D1TransformedGeometry(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1PathGeometry : ID2D1Geometry
{
    public ID2D1PathGeometry(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1GeometrySink Open() => throw NotAvailable.Error();
    public void Stream(ID2D1GeometrySink geometrySink) => throw NotAvailable.Error();
    public int SegmentCount => 0;
    public int FigureCount => 0;
}

public partial class ID2D1PathGeometry1 : ID2D1PathGeometry { public ID2D1PathGeometry1(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1GeometryRealization : ID2D1Resource { public ID2D1GeometryRealization(IntPtr nativePtr) : base(nativePtr) { } }

/// <summary>Sink that receives figures; also what DirectWrite fills with glyph outlines.</summary>
public partial class ID2D1SimplifiedGeometrySink : Vortice.DirectWrite.IDWriteGeometrySink
{
    public ID2D1SimplifiedGeometrySink(IntPtr nativePtr) : base(nativePtr) { }
    public void SetFillMode(FillMode fillMode) => throw NotAvailable.Error();
    public void SetSegmentFlags(PathSegment vertexFlags) => throw NotAvailable.Error();
    public void BeginFigure(Vector2 startPoint, FigureBegin figureBegin) => throw NotAvailable.Error();
    public void AddLines(Vector2[] points) => throw NotAvailable.Error();
    public void AddBeziers(BezierSegment[] beziers) => throw NotAvailable.Error();
    public void EndFigure(FigureEnd figureEnd) => throw NotAvailable.Error();
    public void Close() => throw NotAvailable.Error();
}

public partial class ID2D1GeometrySink : ID2D1SimplifiedGeometrySink
{
    public ID2D1GeometrySink(IntPtr nativePtr) : base(nativePtr) { }
    public void AddLine(Vector2 point) => throw NotAvailable.Error();
    public void AddBezier(BezierSegment bezier) => throw NotAvailable.Error();
    public void AddQuadraticBezier(QuadraticBezierSegment bezier) => throw NotAvailable.Error();
    public void AddQuadraticBeziers(QuadraticBezierSegment[] beziers) => throw NotAvailable.Error();
    public void AddArc(ArcSegment arc) => throw NotAvailable.Error();
}

public partial class ID2D1GradientMesh : ID2D1Resource
{
    public ID2D1GradientMesh(IntPtr nativePtr) : base(nativePtr) { }
    public int PatchCount => 0;
}

public partial class ID2D1SvgDocument : ID2D1Resource
{
    public ID2D1SvgDocument(IntPtr nativePtr) : base(nativePtr) { }
    public Size ViewportSize { get; set; }
    public ID2D1SvgElement Root => throw NotAvailable.Error();
}

public partial class ID2D1SvgElement : ID2D1Resource
{
    public ID2D1SvgElement(IntPtr nativePtr) : base(nativePtr) { }
    public bool IsAttributeSpecified(string name) => false;
    public bool IsAttributeSpecified(string name, out bool inherited) { inherited = false; return false; }
    public void SetAttributeValue(string name, SvgAttributePodType type, IntPtr value, int valueSizeInBytes) => throw NotAvailable.Error();
    public void GetAttributeValue(string name, SvgAttributePodType type, IntPtr value, int valueSizeInBytes) => throw NotAvailable.Error();
    public T GetAttributeValue<T>(string name, SvgAttributePodType type) where T : unmanaged => throw NotAvailable.Error();
}

/// <summary>Static entry points of d2d1.dll.</summary>
public static class D2D1
{
    public static T D2D1CreateFactory<T>(FactoryType factoryType = FactoryType.SingleThreaded, DebugLevel debugLevel = DebugLevel.None) where T : ID2D1Factory
        => throw NotAvailable.Error();

    public static Result D2D1CreateFactory<T>(FactoryType factoryType, out T? factory) where T : ID2D1Factory
    {
        factory = null;
        return Result.NotImplemented;
    }

    public static ID2D1DeviceContext D2D1CreateDeviceContext(Vortice.DXGI.IDXGISurface dxgiSurface, CreationProperties creationProperties)
        => throw NotAvailable.Error();

    public static ID2D1Device D2D1CreateDevice(Vortice.DXGI.IDXGIDevice dxgiDevice, CreationProperties creationProperties)
        => throw NotAvailable.Error();

    /// <summary>Computes the interior points of a Coons patch (D2D1GetGradientMeshInteriorPointsFromCoonsPatch), which is pure arithmetic.</summary>
    public static void D2D1GetGradientMeshInteriorPointsFromCoonsPatch(
        Vector2 point0, Vector2 point1, Vector2 point2, Vector2 point3,
        Vector2 point4, Vector2 point5, Vector2 point6, Vector2 point7,
        Vector2 point8, Vector2 point9, Vector2 point10, Vector2 point11,
        ref Vector2 tensorPoint11, ref Vector2 tensorPoint12, ref Vector2 tensorPoint21, ref Vector2 tensorPoint22)
    {
        // Boundary: p0..p3 one side, p3..p6, p6..p9, p9..p0 (clockwise, p9..p11 back to p0).
        // Corners: P00=p0, P03=p3, P33=p6, P30=p9. Edge controls as in the Direct2D documentation.
        Vector2 p00 = point0, p01 = point1, p02 = point2, p03 = point3;
        Vector2 p13 = point4, p23 = point5, p33 = point6;
        Vector2 p32 = point7, p31 = point8, p30 = point9;
        Vector2 p20 = point10, p10 = point11;
        // Bilinearly blended Coons interior control points expressed as tensor points.
        tensorPoint11 = (1f / 9f) * (-4 * p00 + 6 * (p01 + p10) - 2 * (p03 + p30) + 3 * (p31 + p13) - p33);
        tensorPoint12 = (1f / 9f) * (-4 * p03 + 6 * (p02 + p13) - 2 * (p00 + p33) + 3 * (p32 + p10) - p30);
        tensorPoint21 = (1f / 9f) * (-4 * p30 + 6 * (p31 + p20) - 2 * (p33 + p00) + 3 * (p01 + p23) - p03);
        tensorPoint22 = (1f / 9f) * (-4 * p33 + 6 * (p32 + p23) - 2 * (p30 + p03) + 3 * (p02 + p20) - p00);
    }
}
