// Stand-in for Vortice.Direct2D1 (not served by NuGet here): the WIC parts that take Direct2D types
// (IWICImagingFactory2, IWICImageEncoder, WICImageParameters), namespace Vortice.WIC; it encodes nothing.
using Vortice.DCommon;
using Vortice.Direct2D1;

namespace Vortice.WIC;

public partial class IWICImagingFactory2 : IWICImagingFactory
{
    public IWICImagingFactory2(IntPtr nativePtr) : base(nativePtr) { }

    /// <summary>The real constructor calls CoCreateInstance; there is no WIC here.</summary>
    public IWICImagingFactory2() : base(IntPtr.Zero) => throw new PlatformNotSupportedException("Windows Imaging Component is not available on this platform (stand-in).");

    public IWICImageEncoder CreateImageEncoder(ID2D1Device d2dDevice) => throw new PlatformNotSupportedException("Windows Imaging Component is not available on this platform (stand-in).");
}

public partial class IWICImageEncoder : SharpGen.Runtime.ComObject
{
    public IWICImageEncoder(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// Both WriteFrame overloads always throw here, whereas the real encoder writes the Direct2D
    /// image into the WIC frame.
    /// </summary>
    public void WriteFrame(ID2D1Image image, IWICBitmapFrameEncode frameEncode, WICImageParameters imageParameters) => throw new PlatformNotSupportedException("Windows Imaging Component is not available on this platform (stand-in).");
    public void WriteFrame(ID2D1Image image, IWICBitmapFrameEncode frameEncode, ref WICImageParameters imageParameters) => throw new PlatformNotSupportedException("Windows Imaging Component is not available on this platform (stand-in).");
}

public struct WICImageParameters
{
    public Vortice.DCommon.PixelFormat PixelFormat;
    public float DpiX, DpiY, Left, Top;
    public int PixelWidth, PixelHeight;
    public WICImageParameters(Vortice.DCommon.PixelFormat pixelFormat, float dpiX, float dpiY, float left, float top, int pixelWidth, int pixelHeight)
    { PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY; Left = left; Top = top; PixelWidth = pixelWidth; PixelHeight = pixelHeight; }
}
