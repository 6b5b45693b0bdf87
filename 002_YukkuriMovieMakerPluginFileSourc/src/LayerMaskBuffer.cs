/*
 * Turns a layer's mask channel into a buffer with 4 bytes per pixel, where the alpha byte holds
 * the mask value and the other bytes are 255. TryCreate is the only way in: it checks for the mask
 * channel first, so the constructor's First call always finds one. The mask rectangle comes from
 * the mask data and falls back to the layer bounds when that rectangle is empty. ToD2DBitmap wraps
 * the buffer as a premultiplied Direct2D bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    public class LayerMaskBuffer
    {
        public int Width { get; }
        public int Height { get; }
        public int X { get; }
        public int Y { get; }

        private readonly byte[] buffer;

        private LayerMaskBuffer(PsdParser.LayerRecordAndImage layer)
        {
            var channelImageData = layer.Image.ChannelImages.First(x => x.ChannelId == PsdParser.ChannelId.PixelDataForLayerMask);

            Width = layer.Record.LayerMaskAndAdjustmentLayerData.Right - layer.Record.LayerMaskAndAdjustmentLayerData.Left;
            Height = layer.Record.LayerMaskAndAdjustmentLayerData.Bottom - layer.Record.LayerMaskAndAdjustmentLayerData.Top;

            X = layer.Record.LayerMaskAndAdjustmentLayerData.Left;
            Y = layer.Record.LayerMaskAndAdjustmentLayerData.Top;

            // A zero width or height means the mask rectangle is empty, so the layer's own bounds
            // are used instead and the buffer covers the whole layer.
            if (Width == 0 || Height == 0)
            {
                Width = layer.Record.Right - layer.Record.Left;
                Height = layer.Record.Bottom - layer.Record.Top;
                X = layer.Record.Left;
                Y = layer.Record.Top;
            }

            if (Width < 0 || Height < 0)
                throw new InvalidDataException("Invalid layer mask size.");

            // checked throws OverflowException for very large masks instead of allocating a
            // wrapped-around size.
            this.buffer = new byte[checked(Width * Height * 4)];

            var lineBuffer = new byte[Width];
            for (int y = 0; y < Height; y++)
            {
                // Fills the reused line buffer with one row of mask values.
                channelImageData.ReadLine(lineBuffer, y);
                for (int x = 0; x < Width; x++)
                {
                    // Row-major offset: with Width 10, pixel (3,2) starts at 3*4 + 10*2*4 = 92.
                    int index = x * 4 + Width * y * 4;

                    buffer[index] = 255;
                    buffer[index + 1] = 255;
                    buffer[index + 2] = 255;
                    buffer[index + 3] = lineBuffer[x];
                }
            }
        }

        public static bool TryCreate(PsdParser.LayerRecordAndImage layer,[NotNullWhen(true)] out LayerMaskBuffer? buffer)
        {
            if (!layer.Image.ChannelImages.Any(x => x.ChannelId == PsdParser.ChannelId.PixelDataForLayerMask))
            {
                buffer = null;
                return false;
            }

            buffer = new(layer);
            return true;
        }

        public byte[] ToBytes()
        {
            return buffer;
        }

        public unsafe ID2D1Bitmap ToD2DBitmap(ID2D1DeviceContext6 deviceContext)
        {
            fixed (byte* b = this.buffer)
            {
                return deviceContext.CreateBitmap(
                new SizeI(Width, Height),
                (nint)b,
                Width * 4,
                new BitmapProperties1(new PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96));
            }
        }
    }
}
