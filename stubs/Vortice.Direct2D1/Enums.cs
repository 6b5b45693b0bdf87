// Stand-in for Vortice.Direct2D1 (not served by NuGet here): enums the project uses, with the values of d2d1*.h.
namespace Vortice.Direct2D1;

public enum FactoryType { SingleThreaded = 0, MultiThreaded = 1 }
public enum DebugLevel { None = 0, Error = 1, Warning = 2, Information = 3 }
public enum DeviceContextOptions { None = 0, EnableMultithreadedOptimizations = 1 }
[Flags] public enum BitmapOptions { None = 0, Target = 1, CannotDraw = 2, CpuRead = 4, GdiCompatible = 8 }
[Flags] public enum MapOptions { None = 0, Read = 1, Write = 2, Discard = 4 }
public enum InterpolationMode { NearestNeighbor = 0, Linear = 1, Cubic = 2, MultiSampleLinear = 3, Anisotropic = 4, HighQualityCubic = 5 }
public enum BitmapInterpolationMode { NearestNeighbor = 0, Linear = 1 }
public enum CompositeMode { SourceOver = 0, DestinationOver = 1, SourceIn = 2, DestinationIn = 3, SourceOut = 4, DestinationOut = 5, SourceAtop = 6, DestinationAtop = 7, Xor = 8, Plus = 9, SourceCopy = 10, BoundedSourceCopy = 11, MaskInvert = 12 }
public enum AntialiasMode { PerPrimitive = 0, Aliased = 1 }
[Flags] public enum DrawTextOptions { None = 0, NoSnap = 1, Clip = 2, EnableColorFont = 4, DisableColorBitmapSnapping = 8 }
public enum ExtendMode { Clamp = 0, Wrap = 1, Mirror = 2 }
public enum Gamma { Gamma22 = 0, Gamma10 = 1 }
public enum CapStyle { Flat = 0, Square = 1, Round = 2, Triangle = 3 }
public enum LineJoin { Miter = 0, Bevel = 1, Round = 2, MiterOrBevel = 3 }
public enum DashStyle { Solid = 0, Dash = 1, Dot = 2, DashDot = 3, DashDotDot = 4, Custom = 5 }
public enum StrokeTransformType { Normal = 0, Fixed = 1, Hairline = 2 }
public enum FigureBegin { Filled = 0, Hollow = 1 }
public enum FigureEnd { Open = 0, Closed = 1 }
public enum FillMode { Alternate = 0, Winding = 1 }
public enum ArcSize { Small = 0, Large = 1 }
public enum SweepDirection { CounterClockwise = 0, Clockwise = 1 }
public enum CombineMode { Union = 0, Intersect = 1, Xor = 2, Exclude = 3 }
public enum PatchEdgeMode { Aliased = 0, Antialiased = 1, AliasedInflated = 2 }
public enum ChangeType { None = 0, Properties = 1, Context = 2, Graph = 3 }
public enum PixelOptions { None = 0, TrivialSampling = 1 }
public enum Filter
{
    MinMagMipPoint = 0x00, MinMagPointMipLinear = 0x01, MinPointMagLinearMipPoint = 0x04, MinPointMagMipLinear = 0x05,
    MinLinearMagMipPoint = 0x10, MinLinearMagPointMipLinear = 0x11, MinMagLinearMipPoint = 0x14, MinMagMipLinear = 0x15, Anisotropic = 0x55,
}
public enum PropertyType
{
    Unknown = 0, String = 1, Bool = 2, UInt32 = 3, Int32 = 4, Float = 5, Vector2 = 6, Vector3 = 7, Vector4 = 8,
    Blob = 9, IUnknown = 10, Enum = 11, Array = 12, Clsid = 13, Matrix3x2 = 14, Matrix4x3 = 15, Matrix4x4 = 16, Matrix5x4 = 17, ColorContext = 18,
}
public enum SvgAttributePodType { Float = 0, Color = 1, FillMode = 2, Display = 3, Overflow = 4, LineCap = 5, LineJoin = 6, Visibility = 7, Matrix = 8, UnitType = 9, ExtendMode = 10, PreserveAspectRatio = 11, Viewbox = 12, Length = 13 }

// Built-in effect property enums.
public enum BorderMode { Soft = 0, Hard = 1 }
public enum AffineTransform2DInterpolationMode { NearestNeighbor = 0, Linear = 1, Cubic = 2, MultiSampleLinear = 3, Anisotropic = 4, HighQualityCubic = 5 }
public enum Transform3DInterpolationMode { NearestNeighbor = 0, Linear = 1, Cubic = 2, MultiSampleLinear = 3, Anisotropic = 4 }
public enum PerspectiveTransform3DInteroplationMode { NearestNeighbor = 0, Linear = 1, Cubic = 2, MultiSampleLinear = 3, Anisotropic = 4 }
public enum GaussianBlurOptimization { Speed = 0, Balanced = 1, Quality = 2 }
public enum DirectionalBlurOptimization { Speed = 0, Balanced = 1, Quality = 2 }
public enum ColorMatrixAlphaMode { Premultiplied = 1, Straight = 2 }
public enum BlendMode
{
    Multiply = 0, Screen = 1, Darken = 2, Lighten = 3, Dissolve = 4, ColorBurn = 5, LinearBurn = 6, DarkerColor = 7, LighterColor = 8,
    ColorDodge = 9, LinearDodge = 10, Overlay = 11, SoftLight = 12, HardLight = 13, VividLight = 14, LinearLight = 15, PinLight = 16,
    HardMix = 17, Difference = 18, Exclusion = 19, Hue = 20, Saturation = 21, Color = 22, Luminosity = 23, Subtract = 24, Division = 25,
}
public enum MorphologyMode { Erode = 0, Dilate = 1 }
public enum HdrToneMapDisplayMode { Sdr = 0, Hdr = 1 }
public enum MorphologyProperties { Mode = 0, Width = 1, Height = 2 }
