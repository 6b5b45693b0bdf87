/*
 * Reads a layer's decoded pixels once, converts them to premultiplied alpha in place, and takes
 * the layer's rectangle from its record bounds. ToBytes hands out that same array, and ToD2DBitmap
 * wraps it in a Direct2D bitmap of the layer's size.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    public class LayerImageBuffer
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }

        private readonly byte[] cache;

        public LayerImageBuffer(PsdParser.LayerRecordAndImage layer)
        {
            cache = layer.Image.Read();

            for (int i = 0; i < cache.Length; i += 4)
            {
                // Premultiplies the first three bytes of each 4-byte pixel by the fourth; for
                // example, 200 with alpha 128 gives 200*128/255 = 100 under integer division.
                cache[i] = (byte)(cache[i] * cache[i + 3] / 255);
                cache[i + 1] = (byte)(cache[i + 1] * cache[i + 3] / 255);
                cache[i + 2] = (byte)(cache[i + 2] * cache[i + 3] / 255);
            }

            Width = layer.Record.Right - layer.Record.Left;
            Height = layer.Record.Bottom - layer.Record.Top;

            X = layer.Record.Left;
            Y = layer.Record.Top;
        }

        public byte[] ToBytes()
        {
            return cache;
        }

        public unsafe ID2D1Bitmap ToD2DBitmap(ID2D1DeviceContext6 deviceContext)
        {
            // Rejects negative sizes and images that need more bytes than the array holds; the
            // long cast keeps Width*Height*4 from overflowing int.
            if (Width < 0 || Height < 0 || (long)Width * Height * 4 > this.cache.Length)
                throw new InvalidDataException("Invalid layer image size.");

            fixed (byte* b = this.cache)
            {
                return deviceContext.CreateBitmap(
                new SizeI(Width, Height),
                (IntPtr)b,
                Width * 4,
                new BitmapProperties1(new PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96));
            }
        }
    }
}
