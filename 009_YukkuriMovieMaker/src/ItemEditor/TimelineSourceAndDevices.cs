/*
 * Wraps a scene's TimelineSource together with a graphics device context of its own. A caller
 * calls Update for a time and then one of three render methods, each building on the previous:
 * RenderD2D1Bitmap draws onto a new GPU bitmap, RenderBitmapSource copies that into a CPU-readable
 * bitmap and then a frozen WPF BitmapSource, and RenderBitmapMemoryStream encodes that as PNG.
 * Dispose releases the source, then the context, then the devices.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ItemEditor
{
    /// <summary>
    /// A scene's video source together with graphics devices of its own, for editors that render frames by themselves.
    /// </summary>
    public class TimelineSourceAndDevices : ITimelineSourceAndDevices
    {
        readonly GraphicsDevices graphicsDevices;
        readonly TimelineSource source;

        public IGraphicsDevicesAndContext Devices { get; }

        public ID2D1Image Output => source.Output;

        public TimelineSourceAndDevices(Scene scene)
        {
            graphicsDevices = new GraphicsDevices();
            // The context is created from graphicsDevices, which is why Dispose releases Devices
            // before graphicsDevices.
            Devices = graphicsDevices.CreateContext();
            source = new TimelineSource(Devices, scene, null!);
        }

        public void Update(TimeSpan time, TimelineSourceUsage usage) => source.Update(time, usage);

        /// <summary>
        /// Draws the current output, centered, on a transparent bitmap of the scene's size.
        /// </summary>
        public ID2D1Bitmap1 RenderD2D1Bitmap()
        {
            var properties = new BitmapProperties1(new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target);
            // The stride is 4 bytes per pixel, e.g. 7680 bytes per row for a scene 1920 wide.
            var bitmap = Devices.DeviceContext.CreateBitmap(new SizeI(source.Width, source.Height), 0, source.Width * 4, properties);
            Devices.DeviceContext.Target = bitmap;
            Devices.DeviceContext.BeginDraw();
            Devices.DeviceContext.Clear(new Color4(0, 0, 0, 0));
            // The draw offset is half the scene size, e.g. (960, 540) for 1920×1080.
            Devices.DeviceContext.DrawImage(source.Output, new System.Numerics.Vector2(source.Width / 2f, source.Height / 2f));
            Devices.DeviceContext.EndDraw();
            // The target is detached so the context keeps no hold on the bitmap, which the caller
            // now owns.
            Devices.DeviceContext.Target = null!;
            return bitmap;
        }

        public BitmapSource RenderBitmapSource()
        {
            using var target = RenderD2D1Bitmap();
            // The drawing target cannot be read by the CPU, so the pixels are copied into this
            // CannotDraw | CpuRead bitmap first.
            var properties = new BitmapProperties1(new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96, BitmapOptions.CannotDraw | BitmapOptions.CpuRead);
            using var cpuBitmap = Devices.DeviceContext.CreateBitmap(new SizeI(source.Width, source.Height), 0, source.Width * 4, properties);
            cpuBitmap.CopyFromBitmap(target);
            var bytes = Array.Empty<byte>();
            cpuBitmap.ToBytes(ref bytes);
            // Pbgra32 matches the B8G8R8A8 premultiplied layout of the copied bytes.
            var bitmapSource = BitmapSource.Create(source.Width, source.Height, 96, 96, PixelFormats.Pbgra32, null, bytes, source.Width * 4);
            // Freezing makes the WPF bitmap read-only and usable from threads other than the one
            // that created it.
            bitmapSource.Freeze();
            return bitmapSource;
        }

        /// <summary>
        /// The current output as a PNG image.
        /// </summary>
        public MemoryStream RenderBitmapMemoryStream()
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(RenderBitmapSource()));
            var stream = new MemoryStream();
            encoder.Save(stream);
            // The stream is rewound so the caller reads the PNG from its start; the caller
            // disposes it.
            stream.Position = 0;
            return stream;
        }

        public void Dispose()
        {
            source.Dispose();
            Devices.Dispose();
            graphicsDevices.Dispose();
        }
    }
}
