// Stand-in for Vortice.WIC (not served by NuGet here): declarations the project calls; it decodes and encodes nothing.
using SharpGen.Runtime;
using Vortice.Mathematics;

namespace Vortice.WIC;

/// <summary>
/// Declares the Windows Imaging Component wrappers that the project calls, with no decoder or
/// encoder behind them. Members that would need WIC throw the exception from Error. Several
/// properties and Result-returning methods instead give fixed values, so code that reads them goes
/// on with zero sizes, empty GUIDs and NotImplemented results.
/// </summary>
internal static class NotAvailable
{
    internal static PlatformNotSupportedException Error() => new("Windows Imaging Component is not available on this platform (stand-in).");
}

public partial class IWICImagingFactory : ComObject
{
    public IWICImagingFactory(IntPtr nativePtr) : base(nativePtr) { }

    /// <summary>The real constructor calls CoCreateInstance; there is no WIC here.</summary>
    public IWICImagingFactory() : base(IntPtr.Zero) => throw NotAvailable.Error();

    public IWICStream CreateStream(string fileName, FileAccess access) => throw NotAvailable.Error();
    public IWICBitmapDecoder CreateDecoderFromStream(IStream stream, DecodeOptions metadataOptions = DecodeOptions.CacheOnDemand) => throw NotAvailable.Error();
    public IWICBitmapDecoder CreateDecoderFromFileName(string fileName, FileAccess desiredAccess = FileAccess.Read, DecodeOptions metadataOptions = DecodeOptions.CacheOnDemand) => throw NotAvailable.Error();
    public IWICBitmapEncoder CreateEncoder(Guid containerFormat) => throw NotAvailable.Error();
    public IWICFormatConverter CreateFormatConverter() => throw NotAvailable.Error();
    public IWICColorContext CreateColorContext() => throw NotAvailable.Error();
    public IWICColorTransform CreateColorTransformer() => throw NotAvailable.Error();
}

/// <summary>COM stream; derives from the IStream marker below.</summary>
public partial class IStream : ComObject { public IStream(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IWICStream : IStream
{
    public IWICStream(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class IWICBitmapSource : ComObject
{
    public IWICBitmapSource(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// This gives a zero size, and PixelFormat gives an empty GUID, where the real properties
    /// report the bitmap's dimensions and format.
    /// </summary>
    public SizeI Size => default;
    public Guid PixelFormat => Guid.Empty;
    public void CopyPixels(RectI rectangle, int stride, byte[] buffer) => throw NotAvailable.Error();
}

public partial class IWICBitmapFrameDecode : IWICBitmapSource
{
    public IWICBitmapFrameDecode(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>Two-call pattern: an empty array asks for the count.</summary>
    public Result GetColorContexts(IWICColorContext[] colorContexts, out int actualCount) { actualCount = 0; return Result.NotImplemented; }
    public IWICMetadataQueryReader MetadataQueryReader => throw NotAvailable.Error();
}

public partial class IWICMetadataQueryReader : ComObject
{
    public IWICMetadataQueryReader(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// This always finds nothing, unlike a real reader, which looks the name up in the image
    /// metadata.
    /// </summary>
    public bool TryGetMetadataByName(string name, out object? value) { value = null; return false; }
}

public partial class IWICBitmapDecoder : ComObject
{
    public IWICBitmapDecoder(IntPtr nativePtr) : base(nativePtr) { }
    public Guid ContainerFormat => Guid.Empty;
    /// <summary>
    /// With zero frames, a loop over the frames ends before GetFrame is reached.
    /// </summary>
    public int FrameCount => 0;
    public IWICBitmapFrameDecode GetFrame(int index) => throw NotAvailable.Error();
}

public partial class IWICFormatConverter : IWICBitmapSource
{
    public IWICFormatConverter(IntPtr nativePtr) : base(nativePtr) { }
    public Result Initialize(IWICBitmapSource source, Guid destinationFormat, BitmapDitherType dither, IWICPalette? palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
        => Result.NotImplemented;
}

public partial class IWICPalette : ComObject { public IWICPalette(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IWICColorContext : ComObject
{
    public IWICColorContext(IntPtr nativePtr) : base(nativePtr) { }
    public ColorContextType Type => ColorContextType.Uninitialized;
    public Result InitializeFromExifColorSpace(int value) => Result.NotImplemented;
}

public partial class IWICColorTransform : IWICBitmapSource
{
    public IWICColorTransform(IntPtr nativePtr) : base(nativePtr) { }
    public Result Initialize(IWICBitmapSource bitmapSource, IWICColorContext? contextSource, IWICColorContext? contextDest, Guid pixelFormatDest)
        => Result.NotImplemented;
}

public partial class IWICBitmapEncoder : ComObject
{
    public IWICBitmapEncoder(IntPtr nativePtr) : base(nativePtr) { }
    public void Initialize(Stream stream, BitmapEncoderCacheOption cacheOption = BitmapEncoderCacheOption.NoCache) => throw NotAvailable.Error();
    public IWICBitmapFrameEncode CreateNewFrame(out IPropertyBag2? encoderOptions) => throw NotAvailable.Error();
    public void Commit() => throw NotAvailable.Error();
}

public partial class IWICBitmapFrameEncode : ComObject
{
    public IWICBitmapFrameEncode(IntPtr nativePtr) : base(nativePtr) { }
    public void Initialize(IPropertyBag2? encoderOptions = null) => throw NotAvailable.Error();
    public void Commit() => throw NotAvailable.Error();
}

/// <summary>Encoder options bag (IPropertyBag2).</summary>
public partial class IPropertyBag2 : ComObject
{
    public IPropertyBag2(IntPtr nativePtr) : base(nativePtr) { }
}

public enum DecodeOptions { CacheOnDemand = 0, CacheOnLoad = 1 }
public enum BitmapEncoderCacheOption { InMemory = 0, TempFile = 1, NoCache = 2 }
public enum BitmapDitherType { None = 0, Solid = 0, Ordered4x4 = 1, Ordered8x8 = 2, Ordered16x16 = 3, Spiral4x4 = 4, Spiral8x8 = 5, DualSpiral4x4 = 6, DualSpiral8x8 = 7, ErrorDiffusion = 8 }
public enum BitmapPaletteType { Custom = 0, MedianCut = 1, FixedBW = 2, FixedHalftone8 = 3, FixedHalftone27 = 4, FixedHalftone64 = 5, FixedHalftone125 = 6, FixedHalftone216 = 7, FixedWebPalette = 7, FixedHalftone252 = 8, FixedHalftone256 = 9, FixedGray4 = 10, FixedGray16 = 11, FixedGray256 = 12 }
public enum ColorContextType { Uninitialized = 0, Profile = 1, ExifColorSpace = 2 }

/// <summary>Container format GUIDs (wincodec.h).</summary>
public static class ContainerFormatGuids
{
    public static readonly Guid Bmp = new("0af1d87e-fcfe-4188-bdeb-a7906471cbe3");
    public static readonly Guid Png = new("1b7cfaf4-713f-473c-bbcd-6137425faeaf");
    public static readonly Guid Jpeg = new("19e4a5aa-5662-4fc5-a0c0-1758028e1057");
    public static readonly Guid Gif = new("1f8a5601-7d4d-4cbd-9c82-1bc8d4eeb9a5");
}

/// <summary>Pixel format GUIDs (wincodec.h): 6fddc324-4e03-4bfe-b185-3d77768dc9XX.</summary>
public static class PixelFormat
{
    static Guid F(byte last) => new(0x6fddc324, 0x4e03, 0x4bfe, 0xb1, 0x85, 0x3d, 0x77, 0x76, 0x8d, 0xc9, last);
    public static readonly Guid Format32bppBGRA = F(0x0f);
    public static readonly Guid Format32bppPBGRA = F(0x10);
    public static readonly Guid Format64bppPRGBA = F(0x17);
    public static readonly Guid Format128bppPRGBAFloat = F(0x1a);
    public static readonly Guid Format32bppPRGBA = new(0x3cc4a650, 0xa527, 0x4d37, 0xa9, 0x16, 0x31, 0x42, 0xc7, 0xeb, 0xed, 0xba);
    public static readonly Guid Format64bppPBGRA = new(0x8c518e8e, 0xa4ec, 0x468b, 0xae, 0x70, 0xc9, 0xa3, 0x5a, 0x9c, 0x55, 0x30);
    public static readonly Guid Format64bppPRGBAHalf = new(0x58ad26c2, 0xc623, 0x4d9d, 0xb3, 0x20, 0x38, 0x7e, 0x49, 0xf8, 0xc4, 0x42);
}
