using Vortice.Direct2D1;
using Vortice.Direct3D;
using Vortice.Direct3D11;
using Vortice.DXGI;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Hands out the process's Direct3D 11 device (BGRA and video support, multithread protected),
    /// its DXGI device and factory, and the Direct2D device on top of them, so an image made through
    /// one instance can be drawn and encoded through another. The devices are made on first use and
    /// again once they have been removed; an instance releases only its own cache.
    /// </summary>
    public class GraphicsDevices : IGraphicsDevices
    {
        private static readonly Lock locker = new();
        private static GraphicsDevices? shared;
        private readonly DisposeCollector disposer = new();

        public D3DDevices D3D { get; }
        public DXGIDevices DXGI { get; }
        public D2DDevices D2D { get; }
        public MFDevices MF { get; } = new();
        public CacheProvider CacheProvider { get; } = new();

        public GraphicsDevices()
        {
            disposer.Collect(CacheProvider);
            lock (locker)
            {
                if (shared is null || shared.D3D.Device.DeviceRemovedReason.Failure)
                    shared = new GraphicsDevices(true);
                (D3D, DXGI, D2D) = (shared.D3D, shared.DXGI, shared.D2D);
            }
            MF.Device = D3D.Device;
        }

        /// <summary>Makes the devices that every instance shares; they live as long as the process.</summary>
        private GraphicsDevices(bool createDevices)
        {
            D3D11.D3D11CreateDevice(null, DriverType.Hardware, DeviceCreationFlags.BgraSupport | DeviceCreationFlags.VideoSupport, [FeatureLevel.Level_11_1, FeatureLevel.Level_11_0], out ID3D11Device device, out ID3D11DeviceContext context).CheckError();
            disposer.Collect(device);
            disposer.Collect(context);
            using (var multithread = device.QueryInterface<ID3D11Multithread>())
                multithread.SetMultithreadProtected(true);
            var device5 = disposer.Collect(device.QueryInterface<ID3D11Device5>());
            var videoDevice = disposer.Collect(device.QueryInterface<ID3D11VideoDevice1>());
            var videoContext = disposer.Collect(context.QueryInterface<ID3D11VideoContext2>());
            D3D = new D3DDevices(device5, context, videoDevice, videoContext);
            MF.Device = device5;

            var dxgiDevice = disposer.Collect(device.QueryInterface<IDXGIDevice1>());
            var dxgiFactory = disposer.Collect(Vortice.DXGI.DXGI.CreateDXGIFactory2<IDXGIFactory2>(false));
            DXGI = new DXGIDevices(dxgiFactory, dxgiDevice);

            var d2dFactory = disposer.Collect(D2D1.D2D1CreateFactory<ID2D1Factory7>(FactoryType.MultiThreaded));
            var d2dDevice = disposer.Collect(d2dFactory.CreateDevice(dxgiDevice));
            D2D = new D2DDevices(d2dFactory, d2dDevice);
        }

        public IGraphicsDevicesAndContext CreateContext() => new GraphicsDevicesAndContext(this);

        public void Dispose()
        {
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A Direct2D device context made on the devices it is given; disposing it releases only the
    /// context, never the devices.
    /// </summary>
    public class GraphicsDevicesAndContext(IGraphicsDevices devices) : IGraphicsDevicesAndContext
    {
        public ID2D1DeviceContext6 DeviceContext { get; } = devices.D2D.Device.CreateDeviceContext(DeviceContextOptions.None);
        public D3DDevices D3D => devices.D3D;
        public DXGIDevices DXGI => devices.DXGI;
        public D2DDevices D2D => devices.D2D;
        public MFDevices MF => devices.MF;
        public CacheProvider CacheProvider => devices.CacheProvider;

        public IGraphicsDevicesAndContext CreateContext() => new GraphicsDevicesAndContext(devices);

        public void Dispose()
        {
            DeviceContext.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
