/*
 * Decodes video frames through a DirectShow graph and exposes each one as a Direct2D image centred
 * on the origin. The constructor builds a graph that runs a source filter through a sample grabber
 * set to 32-bit ARGB into a null renderer, pauses it, and reads the frame size, frame rate and
 * duration. It then wraps a Direct2D bitmap in a translation effect whose output becomes Output.
 * Update seeks the paused graph, copies the grabbed frame, flips its rows and uploads it into the
 * bitmap. The graph objects and Direct2D resources all go into one disposer, released in Dispose
 * after the graph is stopped.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Interop.DirectShow;

namespace YukkuriMovieMaker.Plugin.FileSource.DirectShow
{
    public class DirectShowVideoFileSource : IVideoFileSource
    {
        /// <summary>
        /// True while the bitmap holds the zeroed frame set for an out-of-range time, so later
        /// out-of-range calls skip re-clearing and the next in-range call always reloads a frame.
        /// </summary>
        private bool isCleared;
        private readonly DisposeCollector disposer = new();
        private readonly ID2D1Bitmap bitmap;
        private readonly AffineTransform2D centeringEffect;
        private readonly int width;
        private readonly int height;
        private readonly int fps_numerator;
        private readonly int fps_denominator;
        private readonly IFilterGraph2 graph;
        private readonly ISampleGrabber grabber;
        private readonly IBaseFilter renderer;
        private readonly IMediaControl control;
        private readonly IMediaSeeking seeking;
        /// <summary>
        /// Makes the first Update load a frame even if the seek position already equals the
        /// requested time.
        /// </summary>
        private bool isFirstUpdate = true;

        public DirectShowVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
        {
            // An invalid path leaves IsReadable false and the graph fields null; the null checks
            // in Dispose cover that case.
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return;
            }

            try
            {
                CreateFilterGraph(filePath, out width, out height, out fps_numerator, out fps_denominator, out graph, out grabber, out renderer);
                control = graph.QueryInterface<IMediaControl>();
                seeking = graph.QueryInterface<IMediaSeeking>();
                disposer.Collect(graph);
                disposer.Collect(grabber);
                disposer.Collect(renderer);
                disposer.Collect(control);
                disposer.Collect(seeking);
                // Pause cues the graph, so each later seek in Update delivers a frame into the
                // grabber's buffer.
                control.Pause();

                // DirectShow's default seek format counts 100-ns units, the same unit as TimeSpan
                // ticks, so the value converts directly.
                Duration = TimeSpan.FromTicks(seeking.Duration);

                bitmap = devices.DeviceContext.CreateBitmap(new Vortice.Mathematics.SizeI(width, height), nint.Zero, 0, new BitmapProperties(new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied)));
                disposer.Collect(bitmap);

                centeringEffect = new AffineTransform2D(devices.DeviceContext);
                disposer.Collect(centeringEffect);
                centeringEffect.SetInput(0, bitmap, true);
                // Moves the frame's centre to the origin, flooring odd halves: for a 1921x1080
                // frame the shift is (-961, -540).
                centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(MathF.Floor(-width / 2.0f), MathF.Floor(-height / 2.0f));

                Output = centeringEffect.Output;
                disposer.Collect(Output);

                IsReadable = true;
            }
            catch (Exception)
            {
                // Any failure during setup marks the source unreadable; objects already created
                // stay in the disposer and are released by Dispose.
                IsReadable = false;
                Duration = TimeSpan.Zero;
                Output = null;
            }
        }

        /// <summary>
        /// On failure it disposes whatever it has created and rethrows; the source filter and the
        /// grabber's filter interface are released on both paths.
        /// </summary>
        private static void CreateFilterGraph(string filePath, out int width, out int height, out int fps_numerator, out int fps_denominator, out IFilterGraph2 graph, out ISampleGrabber grabber, out IBaseFilter renderer)
        {
            IBaseFilter? source = null;
            graph = null;
            grabber = null;
            renderer = null;
            try
            {
                using var capture = DS.CreateCaptureGraphBuilder2();
                using (var g = DS.CreateFilterGraph())
                {
                    graph = g.QueryInterface<IFilterGraph2>();
                }
                capture.Filtergraph = graph;
                source = graph.AddSourceFilter(filePath, filePath);
                grabber = DS.CreateSampleGrabber();
                var mt = new AmMediaType()
                {
                    Majortype = MediaType.Video,
                    Subtype = MediaSubType.ARGB32,
                    Formattype = FormatType.VideoInfo,
                };
                // Asking for ARGB32 makes each frame 4 bytes per pixel, the size that Update
                // checks for.
                grabber.SetMediaType(ref mt);
                // Keeps a copy of the last sample so that GetCurrentBuffer can return it.
                grabber.SetBufferSamples(true);
                var gfilter = grabber.QueryInterface<IBaseFilter>();
                try
                {
                    graph.AddFilter(gfilter, "SampleGrabber");

                    using (var n = DS.CreateNullRenderer())
                    {
                        renderer = n.QueryInterface<IBaseFilter>();
                    }
                    graph.AddFilter(renderer, "Null Renderer");

                    // Connects the source through the grabber to the null renderer, letting the
                    // builder add filters in between as needed.
                    capture.RenderStream(null, null, source, gfilter, renderer);

                    AmMediaType mt2 = default;
                    grabber.GetConnectedMediaType(ref mt2);
                    var header = Marshal.PtrToStructure<Videoinfoheader>(mt2.PbFormat);
                    DS.FreeAmMediaType(mt2);
                    width = header.BmiHeader.BiWidth;
                    // Height is taken as is; Update flips the rows, treating each frame as stored
                    // bottom-up.
                    height = header.BmiHeader.BiHeight;
                    // The rate is a fraction of ticks per second over ticks per frame: an
                    // AvgTimePerFrame of 333667 gives 10000000/333667, about 29.97 fps.
                    fps_numerator = 10000000;
                    fps_denominator = (int)header.AvgTimePerFrame;
                }
                finally
                {
                    gfilter?.Dispose();
                }
            }
            catch
            {
                grabber?.Dispose();
                renderer?.Dispose();
                graph?.Dispose();
                throw;
            }
            finally
            {
                source?.Dispose();
            }
        }

        public void Update(TimeSpan time)
        {
            // Skips the work when the graph already sits at the requested time and the bitmap
            // holds that frame.
            if (!isFirstUpdate && !isCleared && seeking.CurrentPosition == time.Ticks)
            {
                return;
            }
            isFirstUpdate = false;


            // Times before zero or after Duration show a zeroed frame, which is transparent black
            // in premultiplied BGRA.
            if (time < TimeSpan.Zero || Duration < time)
            {
                if (!isCleared)
                {
                    bitmap.CopyFromMemory(new byte[width * height * 4], width * 4);
                }
                isCleared = true;
                return;
            }
            isCleared = false;

            var start = Math.Max(0, time.Ticks);
            var stop = Math.Max(0, time.Ticks);
            // Only the start position seeks; the stop flag is NoPositioning, so the stop value is
            // ignored.
            seeking.SetPositions(ref start, AmSeekingSeekingFlags.AbsolutePositioning, ref stop, AmSeekingSeekingFlags.NoPositioning);
            // Waits until the state change that follows the seek completes, so the grabber's
            // buffer holds the frame at the new position.
            control.GetState(int.MaxValue);

            int size = 0;
            // Called with a zero pointer, this only reports the size needed; anything other than
            // width*height*4 throws.
            grabber.GetCurrentBuffer(ref size, 0);
            if (size != width * height * 4)
            {
                throw new InvalidOperationException("バッファサイズが不正です。");
            }
            IntPtr buffer = nint.Zero;
            try
            {
                buffer = Marshal.AllocCoTaskMem(size);
                grabber.GetCurrentBuffer(ref size, buffer);

                unsafe
                {
                    // Swaps row i with row height-1-i: for 5 rows, 0 swaps with 4 and 1 with 3,
                    // and row 2 stays put.
                    for (int i = 0; i < height / 2; i++)
                    {
                        Span<byte> a = new((void*)(buffer + i * width * 4), width * 4);
                        Span<byte> b = new((void*)(buffer + (height - 1 - i) * width * 4), width * 4);
                        var t = a.ToArray();
                        b.CopyTo(a);
                        t.CopyTo(b);
                    }
                }

                bitmap.CopyFromMemory(buffer, width * 4);
            }
            finally
            {
                if (buffer != nint.Zero)
                {
                    Marshal.FreeCoTaskMem(buffer);
                }
            }
            centeringEffect.BorderMode = BorderMode.Hard;
            centeringEffect.BorderMode = BorderMode.Soft;
        }

        public int GetFrameIndex(TimeSpan time)
        {
            // Converts time to a frame index with the ticks-per-second over ticks-per-frame
            // fraction read when the graph was built.
            return FrameTime.TimeToFrame(time, fps_numerator, fps_denominator);
        }

        public bool IsReadable { get; }
        public TimeSpan Duration { get; }
        public ID2D1Image? Output { get; private set; }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Detaches the bitmap from the effect, then stops the graph and waits for it
                    // to stop before the disposer releases the objects.
                    centeringEffect?.SetInput(0, null, false);
                    if (control != null)
                    {
                        control.Stop();
                        control.GetState(int.MaxValue);
                    }
                    disposer?.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
