// Stand-in for Vortice.Direct2D1 (not served by NuGet here): factory, device and device context; it draws nothing.
// Drawing calls outside BeginDraw/EndDraw bookkeeping throw, because no device context exists here.
using System.Numerics;
using System.Reflection;
using SharpGen.Runtime;
using Vortice.DCommon;
using Vortice.DirectWrite;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

public partial class ID2D1Factory : ComObject
{
    public ID2D1Factory(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// Fixed at 96 by 96 in this stub, unlike Direct2D, which reports the system's desktop DPI.
    /// </summary>
    public Vector2 DesktopDpi => new(96, 96);
    public ID2D1PathGeometry CreatePathGeometry() => throw NotAvailable.Error();
    public ID2D1RectangleGeometry CreateRectangleGeometry(RawRectF rectangle) => throw NotAvailable.Error();
    public ID2D1RoundedRectangleGeometry CreateRoundedRectangleGeometry(RoundedRectangle roundedRectangle) => throw NotAvailable.Error();
    public ID2D1EllipseGeometry CreateEllipseGeometry(Ellipse ellipse) => throw NotAvailable.Error();
    public ID2D1TransformedGeometry CreateTransformedGeometry(ID2D1Geometry sourceGeometry, Matrix3x2 transform) => throw NotAvailable.Error();
    public ID2D1StrokeStyle CreateStrokeStyle(StrokeStyleProperties strokeStyleProperties, float[]? dashes = null) => throw NotAvailable.Error();
}

public partial class ID2D1Factory1 : ID2D1Factory
{
    public ID2D1Factory1(IntPtr nativePtr) : base(nativePtr) { }
    public new ID2D1PathGeometry1 CreatePathGeometry() => throw NotAvailable.Error();
    public ID2D1StrokeStyle1 CreateStrokeStyle(StrokeStyleProperties1 strokeStyleProperties, float[]? dashes = null) => throw NotAvailable.Error();

    readonly List<Guid> registeredEffects = new();

    /// <summary>
    /// Registers a custom effect class. The metadata (GUID, inputs, properties) is read from the
    /// class's attributes for real and kept; the OS-side registration is what is missing here.
    /// </summary>
    public void RegisterEffect<T>() where T : ID2D1EffectImpl, new()
    {
        var registration = CustomEffectRegistration.FromType(typeof(T));
        lock (registeredEffects)
        {
            // A repeated registration of the same id is recorded once, so a single
            // UnregisterEffect drops it.
            if (!registeredEffects.Contains(registration.Id))
                registeredEffects.Add(registration.Id);
        }
    }

    /// <summary>
    /// Only the type check inside FromType has an effect here: it throws ArgumentException when T
    /// does not implement ID2D1EffectImpl. effectFactory is never called or kept, whereas Vortice
    /// passes it to Direct2D to create instances.
    /// </summary>
    public void RegisterEffect<T>(Func<ID2D1EffectImpl> effectFactory, Guid effectId) where T : ID2D1EffectImpl
    {
        CustomEffectRegistration.FromType(typeof(T));
        lock (registeredEffects)
        {
            if (!registeredEffects.Contains(effectId))
                registeredEffects.Add(effectId);
        }
    }

    public void UnregisterEffect(Guid effectId)
    {
        // Removing an id that was never registered does nothing here, while Direct2D's
        // UnregisterEffect reports an error for it.
        lock (registeredEffects) registeredEffects.Remove(effectId);
    }

    public Guid[] GetRegisteredEffects()
    {
        lock (registeredEffects) return registeredEffects.ToArray();
    }
}

public partial class ID2D1Factory2 : ID2D1Factory1 { public ID2D1Factory2(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Factory3 : ID2D1Factory2 { public ID2D1Factory3(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Factory4 : ID2D1Factory3 { public ID2D1Factory4(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Factory5 : ID2D1Factory4 { public ID2D1Factory5(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Factory6 : ID2D1Factory5 { public ID2D1Factory6(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Factory7 : ID2D1Factory6 { public ID2D1Factory7(IntPtr nativePtr) : base(nativePtr) { } public new ID2D1Device6 CreateDevice(Vortice.DXGI.IDXGIDevice dxgiDevice) => throw NotAvailable.Error(); }

public partial class ID2D1Device : ID2D1Resource
{
    public ID2D1Device(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class ID2D1Device1 : ID2D1Device { public ID2D1Device1(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Device2 : ID2D1Device1 { public ID2D1Device2(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Device3 : ID2D1Device2 { public ID2D1Device3(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Device4 : ID2D1Device3 { public ID2D1Device4(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Device5 : ID2D1Device4 { public ID2D1Device5(IntPtr nativePtr) : base(nativePtr) { } }
public partial class ID2D1Device6 : ID2D1Device5
{
    public ID2D1Device6(IntPtr nativePtr) : base(nativePtr) { }
    public new ID2D1DeviceContext6 CreateDeviceContext(DeviceContextOptions options = DeviceContextOptions.None) => throw NotAvailable.Error();
}

public partial class ID2D1RenderTarget : ID2D1Resource
{
    public ID2D1RenderTarget(IntPtr nativePtr) : base(nativePtr) { }

    // State the caller sets and reads back.
    public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
    public AntialiasMode AntialiasMode { get; set; }
    /// <summary>
    /// Always 0 in this stub, whereas Direct2D reports the device's largest bitmap dimension.
    /// </summary>
    public int MaximumBitmapSize => 0;

    /// <summary>
    /// Throws in this stub, so drawing code that begins a frame fails before it reaches any of the
    /// drawing calls below.
    /// </summary>
    public void BeginDraw() => throw NotAvailable.Error();
    /// <summary>
    /// Returns Result.NotImplemented without throwing, unlike Vortice's EndDraw, which ends the
    /// frame on the device and returns its outcome.
    /// </summary>
    public Result EndDraw() => Result.NotImplemented;
    public void Clear(Color4? clearColor) => throw NotAvailable.Error();
    public void Clear() => throw NotAvailable.Error();

    public ID2D1SolidColorBrush CreateSolidColorBrush(Color4 color, BrushProperties? brushProperties = null) => throw NotAvailable.Error();
    public ID2D1GradientStopCollection CreateGradientStopCollection(GradientStop[] gradientStops, Gamma colorInterpolationGamma = Gamma.Gamma22, ExtendMode extendMode = ExtendMode.Clamp) => throw NotAvailable.Error();
    public ID2D1GradientStopCollection CreateGradientStopCollection(GradientStop[] gradientStops, ExtendMode extendMode) => CreateGradientStopCollection(gradientStops, Gamma.Gamma22, extendMode);
    public ID2D1LinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, ID2D1GradientStopCollection gradientStopCollection) => throw NotAvailable.Error();
    public ID2D1LinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, ID2D1GradientStopCollection gradientStopCollection) => throw NotAvailable.Error();
    public ID2D1RadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, ID2D1GradientStopCollection gradientStopCollection) => throw NotAvailable.Error();
    public ID2D1Bitmap CreateBitmap(SizeI size, IntPtr srcData, int pitch, BitmapProperties bitmapProperties) => throw NotAvailable.Error();

    public void DrawLine(Vector2 point0, Vector2 point1, ID2D1Brush brush, float strokeWidth = 1, ID2D1StrokeStyle? strokeStyle = null) => throw NotAvailable.Error();
    public void DrawRectangle(RawRectF rect, ID2D1Brush brush, float strokeWidth = 1, ID2D1StrokeStyle? strokeStyle = null) => throw NotAvailable.Error();
    public void FillRectangle(RawRectF rect, ID2D1Brush brush) => throw NotAvailable.Error();
    public void FillRoundedRectangle(RoundedRectangle roundedRect, ID2D1Brush brush) => throw NotAvailable.Error();
    public void DrawEllipse(Ellipse ellipse, ID2D1Brush brush, float strokeWidth = 1, ID2D1StrokeStyle? strokeStyle = null) => throw NotAvailable.Error();
    public void FillEllipse(Ellipse ellipse, ID2D1Brush brush) => throw NotAvailable.Error();
    public void DrawGeometry(ID2D1Geometry geometry, ID2D1Brush brush, float strokeWidth = 1, ID2D1StrokeStyle? strokeStyle = null) => throw NotAvailable.Error();
    public void FillGeometry(ID2D1Geometry geometry, ID2D1Brush brush, ID2D1Brush? opacityBrush = null) => throw NotAvailable.Error();
    public void DrawBitmap(ID2D1Bitmap bitmap, RawRectF? destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode, RawRectF? sourceRectangle = null) => throw NotAvailable.Error();
    public void DrawText(string text, IDWriteTextFormat textFormat, RawRectF layoutRect, ID2D1Brush defaultFillBrush, DrawTextOptions options = DrawTextOptions.None, MeasuringMode measuringMode = MeasuringMode.Natural) => throw NotAvailable.Error();
    public void DrawGlyphRun(Vector2 baselineOrigin, GlyphRun glyphRun, ID2D1Brush foregroundBrush, MeasuringMode measuringMode) => throw NotAvailable.Error();

    public void PopLayer() => throw NotAvailable.Error();
    public void PushAxisAlignedClip(RawRectF clipRect, AntialiasMode antialiasMode) => throw NotAvailable.Error();
    public void PopAxisAlignedClip() => throw NotAvailable.Error();
}

public partial class ID2D1DeviceContext : ID2D1RenderTarget
{
    public ID2D1DeviceContext(IntPtr nativePtr) : base(nativePtr) { }

    /// <summary>
    /// Kept as a plain managed property in this stub; a Direct2D device context sets its render
    /// target natively, and here nothing is drawn to it.
    /// </summary>
    public ID2D1Image? Target { get; set; }

    /// <summary>Returns the native pointer of the new effect (callers wrap it); fails here.</summary>
    public IntPtr CreateEffect(Guid effectId) => throw NotAvailable.Error();

    public ID2D1Bitmap1 CreateBitmap(SizeI size, IntPtr sourceData, int pitch, BitmapProperties1 bitmapProperties) => throw NotAvailable.Error();
    public ID2D1Bitmap1 CreateBitmapFromDxgiSurface(Vortice.DXGI.IDXGISurface surface, BitmapProperties1? bitmapProperties = null) => throw NotAvailable.Error();
    public ID2D1Bitmap1 CreateBitmapFromWicBitmap(Vortice.WIC.IWICBitmapSource wicBitmapSource, BitmapProperties1? bitmapProperties = null) => throw NotAvailable.Error();
    public ID2D1CommandList CreateCommandList() => throw NotAvailable.Error();
    public ID2D1ImageBrush CreateImageBrush(ID2D1Image image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null) => throw NotAvailable.Error();
    public ID2D1BitmapBrush1 CreateBitmapBrush(ID2D1Bitmap bitmap, BitmapBrushProperties1 bitmapBrushProperties, BrushProperties? brushProperties = null) => throw NotAvailable.Error();

    public RawRectF GetImageLocalBounds(ID2D1Image image) => throw NotAvailable.Error();
    public RawRectF GetImageWorldBounds(ID2D1Image image) => throw NotAvailable.Error();

    public void DrawImage(ID2D1Image image, Vector2? targetOffset = null, RawRectF? imageRectangle = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver) => throw NotAvailable.Error();
    public void DrawImage(ID2D1Image image, InterpolationMode interpolationMode, CompositeMode compositeMode = CompositeMode.SourceOver) => throw NotAvailable.Error();
    public void DrawImage(ID2D1Image image, Vector2 targetOffset, InterpolationMode interpolationMode, CompositeMode compositeMode = CompositeMode.SourceOver) => throw NotAvailable.Error();
    public void DrawImage(ID2D1Effect effect, Vector2? targetOffset = null, RawRectF? imageRectangle = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver) => throw NotAvailable.Error();
    public void DrawImage(ID2D1Effect effect, InterpolationMode interpolationMode, CompositeMode compositeMode = CompositeMode.SourceOver) => throw NotAvailable.Error();
    public void PushLayer(LayerParameters1 layerParameters, ID2D1Layer? layer) => throw NotAvailable.Error();
}

public partial class ID2D1DeviceContext1 : ID2D1DeviceContext
{
    public ID2D1DeviceContext1(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1GeometryRealization CreateFilledGeometryRealization(ID2D1Geometry geometry, float flatteningTolerance) => throw NotAvailable.Error();
}

public partial class ID2D1DeviceContext2 : ID2D1DeviceContext1
{
    public ID2D1DeviceContext2(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1GradientMesh CreateGradientMesh(GradientMeshPatch[] patches, int patchesCount) => throw NotAvailable.Error();
    public void DrawGradientMesh(ID2D1GradientMesh gradientMesh) => throw NotAvailable.Error();
}

public partial class ID2D1DeviceContext3 : ID2D1DeviceContext2 { public ID2D1DeviceContext3(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1DeviceContext4 : ID2D1DeviceContext3
{
    public ID2D1DeviceContext4(IntPtr nativePtr) : base(nativePtr) { }
    public void DrawSvgGlyphRun(Vector2 baselineOrigin, GlyphRun glyphRun, ID2D1Brush? defaultFillBrush = null, ID2D1SvgGlyphStyle? svgGlyphStyle = null, int colorPaletteIndex = 0, MeasuringMode measuringMode = MeasuringMode.Natural) => throw NotAvailable.Error();
    public void DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormat, Vector2 baselineOrigin, GlyphRun glyphRun, MeasuringMode measuringMode = MeasuringMode.Natural, ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default) => throw NotAvailable.Error();
}

public enum ColorBitmapGlyphSnapOption { Default = 0, Disable = 1 }

public partial class ID2D1SvgGlyphStyle : ID2D1Resource { public ID2D1SvgGlyphStyle(IntPtr nativePtr) : base(nativePtr) { } }

public partial class ID2D1DeviceContext5 : ID2D1DeviceContext4
{
    public ID2D1DeviceContext5(IntPtr nativePtr) : base(nativePtr) { }
    public ID2D1SvgDocument CreateSvgDocument(SharpGen.Runtime.Win32.IStream? inputXmlStream, Size viewportSize) => throw NotAvailable.Error();
    public void DrawSvgDocument(ID2D1SvgDocument svgDocument) => throw NotAvailable.Error();
    public ID2D1ColorContext1 CreateColorContextFromDxgiColorSpace(Vortice.DXGI.ColorSpaceType colorSpace) => throw NotAvailable.Error();
}

public partial class ID2D1DeviceContext6 : ID2D1DeviceContext5
{
    public ID2D1DeviceContext6(IntPtr nativePtr) : base(nativePtr) { }
    public void BlendImage(ID2D1Image image, BlendMode blendMode, Vector2? targetOffset = null, RawRectF? imageRectangle = null, InterpolationMode interpolationMode = InterpolationMode.Linear) => throw NotAvailable.Error();
}
