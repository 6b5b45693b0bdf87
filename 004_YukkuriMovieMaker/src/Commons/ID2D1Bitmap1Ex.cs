using System.Runtime.InteropServices;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Commons;

public static class ID2D1Bitmap1Ex
{
    /// <summary>
    /// Copies a CPU-readable 32-bit bitmap into buffer row by row without the row padding
    /// (width * 4 bytes a row); buffer is replaced when its size does not fit.
    /// </summary>
    public static void ToBytes(this ID2D1Bitmap1 bitmap, ref byte[] buffer)
    {
        var size = bitmap.PixelSize;
        var stride = size.Width * 4;
        if (buffer.Length != stride * size.Height)
            buffer = new byte[stride * size.Height];
        var map = bitmap.Map(MapOptions.Read);
        try
        {
            for (var y = 0; y < size.Height; y++)
                Marshal.Copy(map.Bits + y * map.Pitch, buffer, y * stride, stride);
        }
        finally
        {
            bitmap.Unmap();
        }
    }
}
