using System.IO;
using Vortice.Direct2D1;
using Vortice.WIC;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Resources.Localization;
using PixelFormat = Vortice.WIC.PixelFormat;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    /// <summary>
    /// Reads an ordinary still image (PNG, JPEG, BMP, ... whatever WIC decodes) as a premultiplied
    /// BGRA bitmap in sRGB; returns null for a file it cannot read so other plug-ins can be tried.
    /// </summary>
    internal class WICImageFileSourcePlugin : IImageFileSourcePlugin
    {
        public string Name => Texts.WICImageFileSourcePluginName;

        public ID2D1Bitmap? CreateBitmap(IGraphicsDevicesAndContext devices, string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                    return null;

                using var factory = new IWICImagingFactory();
                using var decoder = factory.CreateDecoderFromFileName(filePath, FileAccess.Read, DecodeOptions.CacheOnDemand);
                using var frame = decoder.GetFrame(0);
                // Frames with an embedded colour profile are turned into sRGB first.
                using var srgb = WICSrgbSource.Create(factory, frame);
                using var converter = factory.CreateFormatConverter();
                converter.Initialize(srgb.Source, PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom).CheckError();
                return devices.DeviceContext.CreateBitmapFromWicBitmap(converter);
            }
            catch
            {
                return null;
            }
        }
    }
}
