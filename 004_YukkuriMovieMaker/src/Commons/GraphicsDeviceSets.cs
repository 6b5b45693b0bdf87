using Vortice.Direct2D1;
using Vortice.Direct3D11;
using Vortice.DXGI;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>Direct3D 11 devices that <see cref="IGraphicsDevices.D3D"/> hands out.</summary>
    public class D3DDevices(ID3D11Device5 device, ID3D11DeviceContext deviceContext, ID3D11VideoDevice1 videoDevice, ID3D11VideoContext2 videoContext)
    {
        public ID3D11Device5 Device { get; } = device;
        public ID3D11DeviceContext DeviceContext { get; } = deviceContext;
        public ID3D11VideoDevice1 VideoDevice { get; } = videoDevice;
        public ID3D11VideoContext2 VideoContext { get; } = videoContext;
    }

    /// <summary>DXGI objects that <see cref="IGraphicsDevices.DXGI"/> hands out.</summary>
    public class DXGIDevices(IDXGIFactory2 factory, IDXGIDevice1 device)
    {
        public IDXGIFactory2 Factory { get; } = factory;
        public IDXGIDevice1 Device { get; } = device;
    }

    /// <summary>Direct2D objects that <see cref="IGraphicsDevices.D2D"/> hands out.</summary>
    public class D2DDevices(ID2D1Factory7 factory, ID2D1Device6 device)
    {
        public ID2D1Factory7 Factory { get; } = factory;
        public ID2D1Device6 Device { get; } = device;
    }

    /// <summary>
    /// Media Foundation objects that <see cref="IGraphicsDevices.MF"/> hands out.
    /// CreateDXGIDeviceManager (called by the 010/011 plug-ins) is in MFDevices.cs.
    /// </summary>
    public partial class MFDevices
    {
    }
}
