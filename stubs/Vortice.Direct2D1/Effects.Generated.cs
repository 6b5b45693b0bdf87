// Stand-in for Vortice.Direct2D1 (not served by NuGet here): built-in effects of Vortice.Direct2D1.Effects (property tables of d2d1effects*.h).
// Construction asks the device context for the effect (fails here); the typed properties read and write the property store.
using System.Numerics;
using Vortice.Mathematics;

namespace Vortice.Direct2D1.Effects;

public sealed partial class GaussianBlur : ID2D1Effect
{
    public GaussianBlur(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.GaussianBlur)) { }
    /// <summary>
    /// This constructor throws PlatformNotSupportedException without touching the context, and so
    /// does the ID2D1EffectContext constructor of each effect class below; the library instead
    /// creates the effect through the effect context.
    /// </summary>
    public GaussianBlur(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float StandardDeviation { get => GetFloatValue(0); set => SetValue(0, value); }
    public GaussianBlurOptimization Optimization { get => GetValue<GaussianBlurOptimization>(1); set => SetValue(1, value); }
    public BorderMode BorderMode { get => GetValue<BorderMode>(2); set => SetValue(2, value); }
}

public sealed partial class AffineTransform2D : ID2D1Effect
{
    public AffineTransform2D(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.AffineTransform2D)) { }
    public AffineTransform2D(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public AffineTransform2DInterpolationMode InterpolationMode { get => GetValue<AffineTransform2DInterpolationMode>(0); set => SetValue(0, value); }
    public AffineTransform2DInterpolationMode InterPolationMode { get => InterpolationMode; set => InterpolationMode = value; }
    public BorderMode BorderMode { get => GetValue<BorderMode>(1); set => SetValue(1, value); }
    public Matrix3x2 TransformMatrix { get => GetValue<Matrix3x2>(2); set => SetValue(2, value); }
}

public sealed partial class Composite : ID2D1Effect
{
    public Composite(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Composite)) { }
    public Composite(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public CompositeMode Mode { get => GetValue<CompositeMode>(0); set => SetValue(0, value); }
}

public sealed partial class Crop : ID2D1Effect
{
    public Crop(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Crop)) { }
    public Crop(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Vector4 Rectangle { get => GetValue<Vector4>(0); set => SetValue(0, value); }
}

public sealed partial class Shadow : ID2D1Effect
{
    public Shadow(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Shadow)) { }
    public Shadow(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float BlurStandardDeviation { get => GetFloatValue(0); set => SetValue(0, value); }
    public Vector4 Color { get => GetValue<Vector4>(1); set => SetValue(1, value); }
}

public sealed partial class ColorMatrix : ID2D1Effect
{
    public ColorMatrix(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.ColorMatrix)) { }
    public ColorMatrix(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Matrix5x4 Matrix { get => GetValue<Matrix5x4>(0); set => SetValue(0, value); }
    public ColorMatrixAlphaMode AlphaMode { get => GetValue<ColorMatrixAlphaMode>(1); set => SetValue(1, value); }
    public bool ClampOutput { get => GetBoolValue(2); set => SetValue(2, value); }
}

public sealed partial class Flood : ID2D1Effect
{
    public Flood(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Flood)) { }
    public Flood(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Vector4 Color { get => GetValue<Vector4>(0); set => SetValue(0, value); }
}

public sealed partial class AlphaMask : ID2D1Effect
{
    public AlphaMask(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.AlphaMask)) { }
    public AlphaMask(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
}

public sealed partial class Opacity : ID2D1Effect
{
    public Opacity(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Opacity)) { }
    public Opacity(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float Value { get => GetFloatValue(0); set => SetValue(0, value); }
}

public sealed partial class Transform3D : ID2D1Effect
{
    public Transform3D(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Transform3D)) { }
    public Transform3D(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Transform3DInterpolationMode InterpolationMode { get => GetValue<Transform3DInterpolationMode>(0); set => SetValue(0, value); }
    public Transform3DInterpolationMode InterPolationMode { get => InterpolationMode; set => InterpolationMode = value; }
    public Matrix4x4 TransformMatrix { get => GetValue<Matrix4x4>(2); set => SetValue(2, value); }
}

public sealed partial class Tile : ID2D1Effect
{
    public Tile(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Tile)) { }
    public Tile(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Vector4 Rectangle { get => GetValue<Vector4>(0); set => SetValue(0, value); }
}

public sealed partial class DirectionalBlur : ID2D1Effect
{
    public DirectionalBlur(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.DirectionalBlur)) { }
    public DirectionalBlur(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float StandardDeviation { get => GetFloatValue(0); set => SetValue(0, value); }
    public float Angle { get => GetFloatValue(1); set => SetValue(1, value); }
    public DirectionalBlurOptimization Optimization { get => GetValue<DirectionalBlurOptimization>(2); set => SetValue(2, value); }
    public BorderMode BorderMode { get => GetValue<BorderMode>(3); set => SetValue(3, value); }
}

public sealed partial class Premultiply : ID2D1Effect
{
    public Premultiply(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Premultiply)) { }
    public Premultiply(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
}

public sealed partial class Tint : ID2D1Effect
{
    public Tint(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Tint)) { }
    public Tint(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Vector4 Color { get => GetValue<Vector4>(0); set => SetValue(0, value); }
}

public sealed partial class WhiteLevelAdjustment : ID2D1Effect
{
    public WhiteLevelAdjustment(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.WhiteLevelAdjustment)) { }
    public WhiteLevelAdjustment(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float InputWhiteLevel { get => GetFloatValue(0); set => SetValue(0, value); }
    public float OutputWhiteLevel { get => GetFloatValue(1); set => SetValue(1, value); }
}

public sealed partial class HdrToneMap : ID2D1Effect
{
    public HdrToneMap(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.HdrToneMap)) { }
    public HdrToneMap(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float InputMaxLuminance { get => GetFloatValue(0); set => SetValue(0, value); }
    public float OutputMaxLuminance { get => GetFloatValue(1); set => SetValue(1, value); }
    public HdrToneMapDisplayMode DisplayMode { get => GetValue<HdrToneMapDisplayMode>(2); set => SetValue(2, value); }
}

public sealed partial class GammaTransfer : ID2D1Effect
{
    public GammaTransfer(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.GammaTransfer)) { }
    public GammaTransfer(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float RedExponent { get => GetFloatValue(1); set => SetValue(1, value); }
    public float GreenExponent { get => GetFloatValue(5); set => SetValue(5, value); }
    public float BlueExponent { get => GetFloatValue(9); set => SetValue(9, value); }
    public float AlphaExponent { get => GetFloatValue(13); set => SetValue(13, value); }
}

public sealed partial class CrossFade : ID2D1Effect
{
    public CrossFade(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.CrossFade)) { }
    public CrossFade(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float Weight { get => GetFloatValue(0); set => SetValue(0, value); }
}

public sealed partial class ChromaKey : ID2D1Effect
{
    public ChromaKey(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.ChromaKey)) { }
    public ChromaKey(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public Vector3 Color { get => GetValue<Vector3>(0); set => SetValue(0, value); }
    public float Tolerance { get => GetFloatValue(1); set => SetValue(1, value); }
    public bool InvertAlpha { get => GetBoolValue(2); set => SetValue(2, value); }
    public bool Feather { get => GetBoolValue(3); set => SetValue(3, value); }
}

public sealed partial class Sharpen : ID2D1Effect
{
    public Sharpen(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Sharpen)) { }
    public Sharpen(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float Sharpness { get => GetFloatValue(0); set => SetValue(0, value); }
    public float Threshold { get => GetFloatValue(1); set => SetValue(1, value); }
}

public sealed partial class Posterize : ID2D1Effect
{
    public Posterize(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Posterize)) { }
    public Posterize(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public int RedValueCount { get => GetIntValue(0); set => SetValue(0, value); }
    public int GreenValueCount { get => GetIntValue(1); set => SetValue(1, value); }
    public int BlueValueCount { get => GetIntValue(2); set => SetValue(2, value); }
}

public sealed partial class ColorManagement : ID2D1Effect
{
    public ColorManagement(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.ColorManagement)) { }
    public ColorManagement(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    /// <summary>
    /// Both color contexts are plain auto-properties kept only on this object, so nothing is
    /// written to the effect's property store; in Direct2D the source and destination color
    /// contexts are properties of the color management effect itself.
    /// </summary>
    public ID2D1ColorContext? SourceColorContext { get; set; }
    public ID2D1ColorContext? DestinationColorContext { get; set; }
}

public sealed partial class Blend : ID2D1Effect
{
    public Blend(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Blend)) { }
    public Blend(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public BlendMode Mode { get => GetValue<BlendMode>(0); set => SetValue(0, value); }
}

public sealed partial class Morphology : ID2D1Effect
{
    public Morphology(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Morphology)) { }
    public Morphology(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public MorphologyMode Mode { get => GetValue<MorphologyMode>(0); set => SetValue(0, value); }
}

public sealed partial class Invert : ID2D1Effect
{
    public Invert(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Invert)) { }
    public Invert(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
}

public sealed partial class Sepia : ID2D1Effect
{
    public Sepia(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Sepia)) { }
    public Sepia(ID2D1EffectContext context) : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Direct2D is not available on this platform (stand-in).");
    public float Intensity { get => GetFloatValue(0); set => SetValue(0, value); }
}

public sealed partial class Exposure : ID2D1Effect
{
    public Exposure(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.Exposure)) { }
    public float ExposureValue { get => GetFloatValue(0); set => SetValue(0, value); }
}

public sealed partial class HighlightsAndShadows : ID2D1Effect
{
    public HighlightsAndShadows(ID2D1DeviceContext context) : base(context.CreateEffect(EffectGuids.HighlightsAndShadows)) { }
    public float Highlights { get => GetFloatValue(0); set => SetValue(0, value); }
    public float Shadows { get => GetFloatValue(1); set => SetValue(1, value); }
    public float Clarity { get => GetFloatValue(2); set => SetValue(2, value); }
    public float MaskBlurRadius { get => GetFloatValue(4); set => SetValue(4, value); }
}
