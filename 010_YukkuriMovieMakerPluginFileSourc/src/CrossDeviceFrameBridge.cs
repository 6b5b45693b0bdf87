using System;
using Vortice.Direct2D1;
using Vortice.Direct3D11;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// Hands a BGRA texture of the decode device over to the render device: the texture is copied
/// into a shared texture on the decode device, which the render device opens and wraps as a
/// Direct2D bitmap. Each Transfer returns a new bitmap that the caller owns.
/// </summary>
public sealed class CrossDeviceFrameBridge : IDisposable
{
    private readonly IGraphicsDevicesAndContext decodeDevices;
    private readonly IGraphicsDevicesAndContext renderDevices;
    private ID3D11Texture2D? sharedTexture;
    private ID3D11Texture2D? openedTexture;
    private uint sharedWidth;
    private uint sharedHeight;

    public CrossDeviceFrameBridge(IGraphicsDevicesAndContext decodeDevices, IGraphicsDevicesAndContext renderDevices)
    {
        this.decodeDevices = decodeDevices;
        this.renderDevices = renderDevices;
    }

    public ID2D1Bitmap1 Transfer(ID3D11Texture2D source)
    {
        var desc = source.Description;
        // The shared pair is made again only when the frame size changes.
        if (sharedTexture is null || openedTexture is null || desc.Width != sharedWidth || desc.Height != sharedHeight)
        {
            ReleaseShared();
            sharedTexture = decodeDevices.D3D.Device.CreateTexture2D(new Texture2DDescription
            {
                Width = desc.Width,
                Height = desc.Height,
                MipLevels = 1,
                ArraySize = 1,
                Format = Format.B8G8R8A8_UNorm,
                SampleDescription = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                BindFlags = BindFlags.ShaderResource | BindFlags.RenderTarget,
                MiscFlags = ResourceOptionFlags.Shared,
            });
            using var resource = sharedTexture.QueryInterface<IDXGIResource>();
            openedTexture = renderDevices.D3D.Device.OpenSharedResource<ID3D11Texture2D>(resource.SharedHandle);
            sharedWidth = desc.Width;
            sharedHeight = desc.Height;
        }

        decodeDevices.D3D.DeviceContext.CopyResource(sharedTexture, source);
        // The copy must reach the GPU before the other device reads the shared texture.
        decodeDevices.D3D.DeviceContext.Flush();

        using var surface = openedTexture.QueryInterface<IDXGISurface>();
        return renderDevices.DeviceContext.CreateBitmapFromDxgiSurface(surface, new BitmapProperties1(
            new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied)));
    }

    private void ReleaseShared()
    {
        openedTexture?.Dispose();
        openedTexture = null;
        sharedTexture?.Dispose();
        sharedTexture = null;
    }

    public void Dispose()
    {
        ReleaseShared();
    }
}
