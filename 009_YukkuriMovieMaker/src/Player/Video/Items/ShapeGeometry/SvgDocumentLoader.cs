using System;
using System.IO;
using SharpGen.Runtime.Win32;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;

/// <summary>
/// Opens an SVG file as a Direct2D SVG document scaled by <c>scale</c> around the file's own size,
/// for the SVG shape. Returns null when the file is missing, is not .svg, or cannot be read.
/// </summary>
internal static class SvgDocumentLoader
{
    public static unsafe ID2D1SvgDocument? CreateSvgDocument(IGraphicsDevicesAndContext devices, string filePath, float scale)
    {
        try
        {
            if (!File.Exists(filePath) || !filePath.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
                return null;

            using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var comStream = new ComStreamProxy(fileStream);
            var document = devices.DeviceContext.CreateSvgDocument(comStream, new Size(100f, 100f));
            using var root = document.Root;

            // The file's view box, else its width and height, else 100x100.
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

            // The view box is centred on the origin and narrowed by the scale, while the viewport
            // keeps the unscaled size, so the content is drawn `scale` times larger.
            box.X = box.Width / 2f;
            box.Y = box.Height / 2f;
            box.Width /= scale;
            box.Height /= scale;
            root.SetAttributeValue("viewBox", SvgAttributePodType.Viewbox, new IntPtr(&box), sizeof(SvgViewbox));
            document.ViewportSize = new Size(box.Width * scale, box.Height * scale);
            return document;
        }
        catch
        {
            return null;
        }
    }
}
