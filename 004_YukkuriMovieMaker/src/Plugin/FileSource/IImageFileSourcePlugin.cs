/*
 * A plug-in that turns an image file path into a Direct2D bitmap, created on the graphics devices
 * and context passed in.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource;

public interface IImageFileSourcePlugin : IPlugin
{
    /// <summary>
    /// 指定した画像ファイルのビットマップを作成する
    /// </summary>
    /// <param name="devices">DirectXのデバイスとコンテキスト</param>
    /// <param name="filePath">ファイルのパス</param>
    /// <returns>作成したビットマップ</returns>
    ID2D1Bitmap CreateBitmap(IGraphicsDevicesAndContext devices, string filePath);
}
