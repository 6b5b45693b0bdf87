// Stand-in for Vortice.Direct2D1 (not served by NuGet here): plain data structs the project uses.
using System.Numerics;
using Vortice.DCommon;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

public struct BitmapProperties
{
    public PixelFormat PixelFormat;
    public float DpiX, DpiY;
    public BitmapProperties(PixelFormat pixelFormat, float dpiX = 96, float dpiY = 96) { PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY; }
}

public class BitmapProperties1
{
    public PixelFormat PixelFormat;
    public float DpiX = 96, DpiY = 96;
    public BitmapOptions BitmapOptions;
    public ID2D1ColorContext? ColorContext;
    public BitmapProperties1() { }
    public BitmapProperties1(PixelFormat pixelFormat, float dpiX = 96, float dpiY = 96, BitmapOptions bitmapOptions = BitmapOptions.None, ID2D1ColorContext? colorContext = null)
    { PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY; BitmapOptions = bitmapOptions; ColorContext = colorContext; }
}

public struct BrushProperties
{
    public float Opacity;
    public Matrix3x2 Transform;
    public BrushProperties(float opacity) { Opacity = opacity; Transform = Matrix3x2.Identity; }
    public BrushProperties(float opacity, Matrix3x2 transform) { Opacity = opacity; Transform = transform; }
}

public struct BitmapBrushProperties1
{
    public ExtendMode ExtendModeX, ExtendModeY;
    public InterpolationMode InterpolationMode;
    public BitmapBrushProperties1(ExtendMode extendModeX, ExtendMode extendModeY, InterpolationMode interpolationMode) { ExtendModeX = extendModeX; ExtendModeY = extendModeY; InterpolationMode = interpolationMode; }
}

public struct ImageBrushProperties
{
    public RawRectF SourceRectangle;
    public ExtendMode ExtendModeX, ExtendModeY;
    public InterpolationMode InterpolationMode;
    public ImageBrushProperties(RawRectF sourceRectangle, ExtendMode extendModeX = ExtendMode.Clamp, ExtendMode extendModeY = ExtendMode.Clamp, InterpolationMode interpolationMode = InterpolationMode.Linear)
    { SourceRectangle = sourceRectangle; ExtendModeX = extendModeX; ExtendModeY = extendModeY; InterpolationMode = interpolationMode; }
}

public struct LinearGradientBrushProperties
{
    public Vector2 StartPoint, EndPoint;
    public LinearGradientBrushProperties(Vector2 startPoint, Vector2 endPoint) { StartPoint = startPoint; EndPoint = endPoint; }
}

public struct RadialGradientBrushProperties
{
    public Vector2 Center, GradientOriginOffset;
    public float RadiusX, RadiusY;
    public RadialGradientBrushProperties(Vector2 center, Vector2 gradientOriginOffset, float radiusX, float radiusY) { Center = center; GradientOriginOffset = gradientOriginOffset; RadiusX = radiusX; RadiusY = radiusY; }
}

public struct GradientStop
{
    public float Position;
    public Color4 Color;
    public GradientStop(float position, Color4 color) { Position = position; Color = color; }
}

public struct StrokeStyleProperties
{
    public CapStyle StartCap, EndCap, DashCap;
    public LineJoin LineJoin;
    public float MiterLimit;
    public DashStyle DashStyle;
    public float DashOffset;
}

public struct StrokeStyleProperties1
{
    public CapStyle StartCap, EndCap, DashCap;
    public LineJoin LineJoin;
    public float MiterLimit;
    public DashStyle DashStyle;
    public float DashOffset;
    public StrokeTransformType TransformType;
}

public class LayerParameters1
{
    public RawRectF ContentBounds = new(float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity);
    public ID2D1Geometry? GeometricMask;
    public Matrix3x2 MaskTransform = Matrix3x2.Identity;
    public float Opacity = 1;
}

public struct Ellipse
{
    public Vector2 Point;
    public float RadiusX, RadiusY;
    public Ellipse(Vector2 point, float radiusX, float radiusY) { Point = point; RadiusX = radiusX; RadiusY = radiusY; }
}

public struct RoundedRectangle
{
    public RawRectF Rect;
    public float RadiusX, RadiusY;
    public RoundedRectangle(RawRectF rect, float radiusX, float radiusY) { Rect = rect; RadiusX = radiusX; RadiusY = radiusY; }
}

public struct BezierSegment
{
    public Vector2 Point1, Point2, Point3;
    public BezierSegment(Vector2 point1, Vector2 point2, Vector2 point3) { Point1 = point1; Point2 = point2; Point3 = point3; }
}

public struct QuadraticBezierSegment
{
    public Vector2 Point1, Point2;
    public QuadraticBezierSegment(Vector2 point1, Vector2 point2) { Point1 = point1; Point2 = point2; }
}

public struct ArcSegment
{
    public Vector2 Point;
    public Size Size;
    public float RotationAngle;
    public SweepDirection SweepDirection;
    public ArcSize ArcSize;

    public ArcSegment(Vector2 point, Size size, float rotationAngle, SweepDirection sweepDirection, ArcSize arcSize)
    {
        Point = point; Size = size; RotationAngle = rotationAngle; SweepDirection = sweepDirection; ArcSize = arcSize;
    }
}

public struct GradientMeshPatch
{
    public Vector2 Point00, Point01, Point02, Point03, Point10, Point11, Point12, Point13, Point20, Point21, Point22, Point23, Point30, Point31, Point32, Point33;
    public Color4 Color00, Color03, Color30, Color33;
    public PatchEdgeMode TopEdgeMode, LeftEdgeMode, BottomEdgeMode, RightEdgeMode;
}

public struct InputDescription
{
    public Filter Filter;
    public int LevelOfDetailCount;
    public InputDescription(Filter filter, int levelOfDetailCount) { Filter = filter; LevelOfDetailCount = levelOfDetailCount; }
}

public struct MappedRectangle
{
    public int Pitch;
    public IntPtr Bits;
}

public struct SvgViewbox
{
    public float X, Y, Width, Height;
    public SvgViewbox(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
}

