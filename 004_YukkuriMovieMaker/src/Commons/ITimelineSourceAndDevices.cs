/*
 * Combines a timeline source with access to the graphics devices it draws with. The rendered image
 * can be taken in three forms: a Direct2D bitmap, a MemoryStream holding the image, or a WPF
 * BitmapSource.
 */
using System.IO;
using System.Windows.Media.Imaging;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Commons;

/// <summary>
/// タイムラインソースにしながらデバイスを取得できる
/// </summary>
public interface ITimelineSourceAndDevices : ITimelineSource, IDrawable, IDisposable
{
    /// <summary>
    /// The devices and device context this source renders through.
    /// </summary>
    IGraphicsDevicesAndContext Devices { get; }

    /// <summary>
    /// レンダリングされたD2D1Bitmapを返す
    /// </summary>
    ID2D1Bitmap1 RenderD2D1Bitmap();
    /// <summary>
    /// レンダリングされた画像のMemoryStreamを返す
    /// </summary>
    MemoryStream RenderBitmapMemoryStream();
    /// <summary>
    /// レンダリングされたBitmapSourceを返す
    /// </summary>
    BitmapSource RenderBitmapSource();
}
