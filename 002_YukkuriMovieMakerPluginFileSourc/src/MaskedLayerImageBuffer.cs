/*
 * Combines a layer image with its mask by multiplying each pixel's alpha by the mask alpha at the
 * same canvas position. The result has the image's size. The mask is placed relative to the image
 * by the difference between their canvas origins.
 */
using Vortice.Mathematics;
using Vortice.DXGI;
using Vortice.Direct2D1;
using Vortice.DCommon;

#nullable enable

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    public class MaskedLayerImageBuffer
    {
        private LayerImageBuffer image;
        private LayerMaskBuffer mask;

        public MaskedLayerImageBuffer(LayerImageBuffer image, LayerMaskBuffer mask)
        {
            this.image = image;
            this.mask = mask;
        }

        public int Width => image.Width;

        public int Height => image.Height;

        /// <summary>
        /// Scales alpha in a copy of the image's array and returns the copy, so the image stays
        /// unmasked for later calls. Pixels outside the mask rectangle become fully transparent.
        /// </summary>
        public byte[] ToBytes()
        {
            var image = (byte[])this.image.ToBytes().Clone();
            var mask = this.mask.ToBytes();

            // These offsets map image coordinates into the mask: with image X 4 and mask X 10,
            // offsetX is 6, so image column 6 reads mask column 0.
            var offsetX = this.mask.X - this.image.X;
            var offsetY = this.mask.Y - this.image.Y;

            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    int maskX = x - offsetX;
                    int maskY = y - offsetY;
                    int imgIndex = y * Width * 4 + x * 4;

                    if (maskX < 0 || maskY < 0 || this.mask.Width <= maskX || this.mask.Height <= maskY)
                    {
                        image[imgIndex + 3] = 0;
                    }
                    else
                    {
                        var maskAlpha = mask[maskY * this.mask.Width * 4 + maskX * 4 + 3];

                        // For example, image alpha 200 and mask alpha 128 give 200*128/255 = 100.
                        image[imgIndex + 3] = (byte)(image[imgIndex + 3] * maskAlpha / 255);
                    }
                }
            }

            return image;
        }
    }
}
