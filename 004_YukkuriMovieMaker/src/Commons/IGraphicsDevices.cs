using Vortice.Direct2D1;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons;

/// <summary>
/// Direct3D、DXGI、Direct2Dのデバイスを取得できる
/// </summary>
public interface IGraphicsDevices : IDisposable
{
    /// <summary>
    /// Each getter returns a device set this object hands out; they are not used through it after
    /// it is disposed.
    /// </summary>
    D3DDevices D3D
    {
        get;
    }
    DXGIDevices DXGI
    {
        get;
    }
    D2DDevices D2D
    {
        get;
    }
    MFDevices MF
    {
        get;
    }
    CacheProvider CacheProvider
    {
        get;
    }

    /// <summary>
    /// <see cref="ID2D1DeviceContext6"/>を作成して返す
    /// </summary>
    IGraphicsDevicesAndContext CreateContext();
}

/// <summary>
/// Direct3D、DXGI、Direct2Dのデバイスと<see cref="ID2D1DeviceContext6"/>を取得できる
/// </summary>
public interface IGraphicsDevicesAndContext : IGraphicsDevices, IDisposable
{
    /// <summary>
    /// Context created by CreateContext; dispose the returned object when finished with it.
    /// </summary>
    ID2D1DeviceContext6 DeviceContext
    {
        get;
    }
}
