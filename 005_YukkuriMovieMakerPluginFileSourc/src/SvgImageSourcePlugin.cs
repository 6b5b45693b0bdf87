/*
 * Renders SVG files into Direct2D bitmaps for the image file source plugin. The interface method
 * checks the file and passes it to the static overload with scale 1. That overload asks
 * CreateSvgDocument for a parsed document and the viewbox it wrote back, then draws the document
 * into a new target bitmap on the shared device context. Any failure, including a missing file or
 * an exception, gives null instead of throwing.
 */
using System;
using System.IO;
using System.Numerics;
using SharpGen.Runtime.Win32;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Plugin.FileSource.Svg
{
    public class SvgImageSourcePlugin : IImageFileSourcePlugin
    {
        public string Name { get; } = "Svg";

        public ID2D1Bitmap? CreateBitmap(IGraphicsDevicesAndContext devices, string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return null;

                return CreateBitmap(devices, filePath, 1f);
            }
            catch
            {
                return null;
            }
        }

        public static ID2D1Bitmap? CreateBitmap(IGraphicsDevicesAndContext devices, string filePath, float scale)
        {
            try
            {
                if (!File.Exists(filePath))
                    return null;

                using var document = CreateSvgDocument(devices, filePath, scale, out var viewbox);
                if (document is null)
                    return null;

                var context = devices.DeviceContext;
                // The returned viewbox width was already divided by scale, so multiplying restores
                // the document's own size. For example, a 200-wide document at scale 2 comes back
                // as 100 wide and gives a 200-pixel bitmap.
                var bitmap = context.CreateNotInitializedBitmap((int)(viewbox.Width * scale), (int)(viewbox.Height * scale), BitmapOptions.Target, Format.B8G8R8A8_UNorm);
                context.Target = bitmap;
                context.BeginDraw();
                // Clearing with null fills the uninitialized bitmap with transparent black before
                // drawing.
                context.Clear(null);
                context.Transform = Matrix3x2.CreateTranslation(viewbox.X, viewbox.Y);
                context.DrawSvgDocument(document);
                context.EndDraw();
                // Detaching the target hands the bitmap to the caller and leaves the context free
                // for other drawing.
                context.Target = null;
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        public static unsafe ID2D1SvgDocument? CreateSvgDocument(IGraphicsDevicesAndContext devices, string filePath, float scale, out SvgViewbox viewbox)
        {
            try
            {
                // Only paths ending in .svg, in any letter case because of ToLower, are parsed.
                if (!File.Exists(filePath) || !filePath.ToLower().EndsWith(".svg"))
                {
                    viewbox = default;
                    return null;
                }

                using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                using var comStream = new ComStreamProxy(fileStream);
                // The 100 by 100 viewport is provisional and is replaced at the end once the real
                // size is known.
                var document = devices.DeviceContext.CreateSvgDocument(comStream, new Size(100f, 100f));
                using var root = document.Root;

                // The size falls back to 100 by 100 when the root has neither viewBox nor both
                // width and height. A viewBox takes precedence over width and height.
                var box = new SvgViewbox { Width = 100f, Height = 100f };
                if (root.IsAttributeSpecified("viewBox", out _))
                {
                    root.GetAttributeValue("viewBox", SvgAttributePodType.Viewbox, new IntPtr(&box), sizeof(SvgViewbox));
                }
                else if (root.IsAttributeSpecified("width", out _) && root.IsAttributeSpecified("height", out _))
                {
                    root.GetAttributeValue("width", SvgAttributePodType.Float, new IntPtr(&box.Width), sizeof(float));
                    root.GetAttributeValue("height", SvgAttributePodType.Float, new IntPtr(&box.Height), sizeof(float));
                }

                // The origin moves to half the size, and width and height shrink by scale while
                // the viewport keeps the unscaled size, so the content is magnified by scale.
                box.X = box.Width / 2f;
                box.Y = box.Height / 2f;
                box.Width /= scale;
                box.Height /= scale;
                root.SetAttributeValue("viewBox", SvgAttributePodType.Viewbox, new IntPtr(&box), sizeof(SvgViewbox));
                document.ViewportSize = new Size(box.Width * scale, box.Height * scale);

                viewbox = box;
                return document;
            }
            catch
            {
                // The out value must be assigned on every path, so failures report a default
                // viewbox.
                viewbox = default;
                return null;
            }
        }
    }
}
