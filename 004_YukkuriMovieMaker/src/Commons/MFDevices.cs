using Vortice.Direct3D11;
using Vortice.MediaFoundation;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>The rest of MFDevices: the DXGI device manager the Media Foundation plug-ins (010/011) ask for, bound to the device of its GraphicsDevices.</summary>
    public partial class MFDevices
    {
        internal ID3D11Device? Device { get; set; }

        /// <summary>A new manager on the shared D3D11 device; the caller owns it.</summary>
        public IMFDXGIDeviceManager CreateDXGIDeviceManager()
        {
            var manager = MediaFactory.MFCreateDXGIDeviceManager();
            manager.ResetDevice(Device ?? throw new InvalidOperationException("No D3D11 device"));
            return manager;
        }
    }
}
