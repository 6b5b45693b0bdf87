/*
 * Extension methods on a Direct2D device context that create bitmaps with premultiplied alpha at
 * 96 DPI, after checking that both width and height are at least 1. CreateEmptyBitmap fills the
 * new bitmap from a zeroed managed buffer. CreateNotInitializedBitmap passes no source data at
 * all.
 */
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Commons;

public static class ID2D1DeviceContextEx
{
    public static unsafe ID2D1Bitmap1 CreateEmptyBitmap(
        this ID2D1DeviceContext deviceContext,
        int width = 1, int height = 1,
        BitmapOptions options = BitmapOptions.CannotDraw,
        Format format = Format.B8G8R8A8_UNorm,
        int pixelBytes = 4)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(width, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan(height, 1);
        var properties = new BitmapProperties1(
            new Vortice.DCommon.PixelFormat(format, Vortice.DCommon.AlphaMode.Premultiplied),
            96, 96, options);
        // The buffer holds width * height * pixelBytes bytes, so 1920x1080 at 4 bytes allocates
        // 8,294,400 bytes on every call.
        var pixelBuffer = new byte[width * height * pixelBytes];

        // Pinning keeps the pointer valid while Direct2D copies the buffer. The row pitch is width
        // * pixelBytes, and a new byte array is zero-filled, so every pixel starts at zero.
        fixed (byte* p = &pixelBuffer[0])
            return deviceContext.CreateBitmap(new SizeI(width, height), new(p), width * pixelBytes, properties);
    }

    /// <summary>
    /// Do not use [CreateEmptyBitmap] with a large [width].
    /// Use this instead.
    /// </summary>
    public static ID2D1Bitmap1 CreateNotInitializedBitmap(
        this ID2D1DeviceContext deviceContext,
        int width = 1, int height = 1,
        BitmapOptions options = BitmapOptions.CannotDraw,
        Format format = Format.B8G8R8A8_UNorm
        )
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(width, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan(height, 1);
        var properties = new BitmapProperties1(
            new Vortice.DCommon.PixelFormat(format, Vortice.DCommon.AlphaMode.Premultiplied),
            96, 96, options);

        // A null source pointer with pitch 0 copies no pixel data, which avoids the large managed
        // allocation.
        return deviceContext.CreateBitmap(new SizeI(width, height), IntPtr.Zero, 0, properties);
    }
}
