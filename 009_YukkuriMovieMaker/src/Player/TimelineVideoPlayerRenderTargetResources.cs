/*
 * Owns the window-bound drawing surface for the timeline video player: a two-buffer flip swap
 * chain for the given window handle, a Direct2D bitmap wrapping its first buffer so the shared
 * device context can render into it, and a Shadow effect with its output image. Every created
 * object is registered with one DisposeCollector, so disposal releases them together. When the
 * window size changes, call Resize instead of recreating the object; it rebuilds the
 * buffer-dependent pieces in place.
 */
using System;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player
{
    class TimelineVideoPlayerRenderTargetResources : IDisposable
    {
        public IDXGISwapChain1 SwapChain { get; }
        public IDXGISurface2 Surface => surface;
        public ID2D1Bitmap1 BackBuffer => backBuffer;
        public Shadow ShadowEffect { get; }
        public ID2D1Image ShadowOutput { get; }

        private bool disposedValue;

        private IDXGISurface2 surface;
        private ID2D1Bitmap1 backBuffer;
        private readonly IGraphicsDevicesAndContext devices;
        private BitmapProperties1 backBufferProp;
        private readonly DisposeCollector disposer = new DisposeCollector();

        public TimelineVideoPlayerRenderTargetResources(IGraphicsDevicesAndContext devices, IntPtr hwnd, int width, int height)
        {
            this.devices = devices;

            var factory = devices.DXGI.Factory;
            var device = devices.DXGI.Device;

            // FlipSequential needs at least two buffers and no multisampling, hence BufferCount 2
            // and a sample count of 1; Resize reads the AllowTearing flag back from the
            // description.
            SwapChain = factory.CreateSwapChainForHwnd(
                device,
                hwnd,
                new SwapChainDescription1()
                {
                    Width = (uint)width,
                    Height = (uint)height,
                    Format = Vortice.DXGI.Format.B8G8R8A8_UNorm,
                    Stereo = false,
                    SampleDescription = new(1, 0),
                    BufferUsage = Vortice.DXGI.Usage.RenderTargetOutput,
                    BufferCount = 2,
                    Scaling = Scaling.Stretch,
                    SwapEffect = SwapEffect.FlipSequential,
                    Flags = SwapChainFlags.AllowTearing,
                }
            );
            disposer.Collect(SwapChain);

            surface = SwapChain.GetBuffer<IDXGISurface2>(0);
            disposer.Collect(surface);
            // Kept in a field so Resize recreates the bitmap with identical settings; Target plus
            // CannotDraw makes it usable only as a render target, not as a source image.
            backBufferProp = new BitmapProperties1(
                new Vortice.DCommon.PixelFormat(Vortice.DXGI.Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied),
                devices.D2D.Factory.DesktopDpi.X,
                devices.D2D.Factory.DesktopDpi.Y,
                BitmapOptions.Target | BitmapOptions.CannotDraw);
            backBuffer = devices.DeviceContext.CreateBitmapFromDxgiSurface(surface, backBufferProp);
            disposer.Collect(backBuffer);

            ShadowEffect = new Shadow(devices.DeviceContext);
            disposer.Collect(ShadowEffect);
            ShadowOutput = ShadowEffect.Output;
            disposer.Collect(ShadowOutput);
        }

        public void Resize(int width, int height)
        {
            // DXGI refuses to resize buffers while references to them remain, so the context
            // target, the bitmap and the surface are all released before ResizeBuffers.
            devices.DeviceContext.Target = null;

            disposer.RemoveAndDispose(ref backBuffer);
            disposer.RemoveAndDispose(ref surface);

            // Buffer count and format repeat the constructor's, and the current flags are passed
            // back so AllowTearing is kept.
            SwapChain.ResizeBuffers(2, (uint)width, (uint)height, Vortice.DXGI.Format.B8G8R8A8_UNorm, SwapChain.Description.Flags);

            surface = SwapChain.GetBuffer<IDXGISurface2>(0);
            disposer.Collect(surface);

            backBuffer = devices.DeviceContext.CreateBitmapFromDxgiSurface(surface, backBufferProp);
            disposer.Collect(backBuffer);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The Shadow effect's input is detached before the collector disposes it.
                if (disposing)
                {
                    // マネージド状態を破棄します (マネージド オブジェクト)
                    ShadowEffect.SetInput(0, null, true);
                    
                    disposer?.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Implemented explicitly, so disposal is reachable only through an IDisposable reference.
        /// </summary>
        void IDisposable.Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
