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
    /// <summary>
    /// This stub always gives a zero size and zero pixel size; a Direct2D bitmap reports the size
    /// it was created with.
    /// </summary>
    public Size Size => default;
    public SizeI PixelSize => default;
    public void CopyFromBitmap(ID2D1Bitmap bitmap) => throw NotAvailable.Error();
    public void CopyFromMemory(IntPtr data, int pitch) => throw NotAvailable.Error();
    public void CopyFromMemory(byte[] data, int pitch) => throw NotAvailable.Error();
}

public partial class ID2D1Bitmap1 : ID2D1Bitmap
{
    public ID2D1Bitmap1(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// This stub always gives BitmapOptions.None; a Direct2D bitmap reports the options it was
    /// created with.
    /// </summary>
    public BitmapOptions Options => default;
    public Vortice.DXGI.IDXGISurface Surface => throw NotAvailable.Error();
    public MappedRectangle Map(MapOptions options) => throw NotAvailable.Error();
    public void Unmap() => throw NotAvailable.Error();
}

public partial class ID2D1ColorContext : ID2D1Resource
{
    public ID2D1ColorContext(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1ColorContext1 : ID2D1ColorContext
{
    public ID2D1ColorContext1(IntPtr nativePtr) : base(nativePtr) { }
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
}

public partial class ID2D1SolidColorBrush : ID2D1Brush
{
    public ID2D1SolidColorBrush(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// The color is only stored on this object and read back; in the library it is read from and
    /// written to the native brush.
    /// </summary>
    public Color4 Color { get; set; }
}

public partial class ID2D1BitmapBrush : ID2D1Brush
{
    public ID2D1BitmapBrush(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1BitmapBrush1 : ID2D1BitmapBrush
{
    public ID2D1BitmapBrush1(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1ImageBrush : ID2D1Brush
{
    public ID2D1ImageBrush(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1GradientStopCollection : ID2D1Resource
{
    public ID2D1GradientStopCollection(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1LinearGradientBrush : ID2D1Brush
{
    public ID2D1LinearGradientBrush(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1RadialGradientBrush : ID2D1Brush
{
    public ID2D1RadialGradientBrush(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1StrokeStyle : ID2D1Resource
{
    public ID2D1StrokeStyle(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1StrokeStyle1 : ID2D1StrokeStyle
{
    public ID2D1StrokeStyle1(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1Geometry : ID2D1Resource
{
    public ID2D1Geometry(IntPtr nativePtr) : base(nativePtr) { }
    public RawRectF GetBounds() => throw NotAvailable.Error();
    public void CombineWithGeometry(ID2D1Geometry inputGeometry, CombineMode combineMode, Matrix3x2? inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void CombineWithGeometry(ID2D1Geometry inputGeometry, CombineMode combineMode, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
    public void Widen(float strokeWidth, ID2D1StrokeStyle? strokeStyle, Matrix3x2? worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink geometrySink) => throw NotAvailable.Error();
}

public partial class ID2D1RectangleGeometry : ID2D1Geometry { public ID2D1RectangleGeometry(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1RoundedRectangleGeometry : ID2D1Geometry { public ID2D1RoundedRectangleGeometry(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1EllipseGeometry : ID2D1Geometry { public ID2D1EllipseGeometry(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1TransformedGeometry : ID2D1Geometry { public ID2D1TransformedGeometry(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1PathGeometry : ID2D1Geometry
{
    public ID2D1PathGeometry(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1GeometrySink Open() => throw NotAvailable.Error();
}

public partial class ID2D1PathGeometry1 : ID2D1PathGeometry { public ID2D1PathGeometry1(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1GeometryRealization : ID2D1Resource { public ID2D1GeometryRealization(IntPtr nativePtr) : base(nativePtr) { } }

/// <summary>Sink that receives figures; also what DirectWrite fills with glyph outlines.</summary>
public partial class ID2D1SimplifiedGeometrySink : Vortice.DirectWrite.IDWriteGeometrySink
{
    public ID2D1SimplifiedGeometrySink(IntPtr nativePtr) : base(nativePtr) { }
    public void SetFillMode(FillMode fillMode) => throw NotAvailable.Error();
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
    public void AddQuadraticBeziers(QuadraticBezierSegment[] beziers) => throw NotAvailable.Error();
    public void AddArc(ArcSegment arc) => throw NotAvailable.Error();
}

public partial class ID2D1GradientMesh : ID2D1Resource
{
    public ID2D1GradientMesh(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1SvgDocument : ID2D1Resource
{
    public ID2D1SvgDocument(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// The viewport size is only stored on this object; in the library it is set on the native SVG
    /// document.
    /// </summary>
    public Size ViewportSize { get; set; }
    public ID2D1SvgElement Root => throw NotAvailable.Error();
}

public partial class ID2D1SvgElement : ID2D1Resource
{
    public ID2D1SvgElement(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// This stub always answers false with inherited false and asks no element; in Direct2D the
    /// element reports whether the attribute is set and whether it was inherited.
    /// </summary>
    public bool IsAttributeSpecified(string name, out bool inherited) { inherited = false; return false; }
    public void SetAttributeValue(string name, SvgAttributePodType type, IntPtr value, int valueSizeInBytes) => throw NotAvailable.Error();
    public void GetAttributeValue(string name, SvgAttributePodType type, IntPtr value, int valueSizeInBytes) => throw NotAvailable.Error();
}

/// <summary>Static entry points of d2d1.dll.</summary>
public static class D2D1
{
    public static T D2D1CreateFactory<T>(FactoryType factoryType = FactoryType.SingleThreaded, DebugLevel debugLevel = DebugLevel.None) where T : ID2D1Factory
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
