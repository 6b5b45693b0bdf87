using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using Vortice.Direct3D11;

namespace YukkuriMovieMaker.Commons;

public static class ID2D1Bitmap1Ex
{
    /// <summary>
    /// Copies a 32-bit bitmap into buffer row by row without the row padding (width * 4 bytes a
    /// row); buffer is replaced when its size does not fit.
    /// </summary>
    public static void ToBytes(this ID2D1Bitmap1 bitmap, ref byte[] buffer)
    {
        var size = bitmap.PixelSize;
        var stride = size.Width * 4;
        if (buffer.Length != stride * size.Height)
            buffer = new byte[stride * size.Height];

        // The export hands in its render target, which Direct2D can't map. Such a bitmap
        // is first copied through a CPU-readable (staging) texture of its device.
        if (!bitmap.Options.HasFlag(BitmapOptions.CpuRead))
        {
            using var surface = bitmap.Surface;
            using var texture = surface.QueryInterface<ID3D11Texture2D>();
            using var device = texture.Device;
            var description = texture.Description;
            description.Usage = ResourceUsage.Staging;
            description.BindFlags = BindFlags.None;
            description.CPUAccessFlags = CpuAccessFlags.Read;
            description.MiscFlags = ResourceOptionFlags.None;
            using var staging = device.CreateTexture2D(description);
            using var context = device.ImmediateContext;
            context.CopyResource(staging, texture);
            var mapped = context.Map(staging, 0, MapMode.Read);
            try
            {
                for (var y = 0; y < size.Height; y++)
                    Marshal.Copy(mapped.DataPointer + y * (int)mapped.RowPitch, buffer, y * stride, stride);
            }
            finally
            {
                context.Unmap(staging, 0);
            }
            return;
        }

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
