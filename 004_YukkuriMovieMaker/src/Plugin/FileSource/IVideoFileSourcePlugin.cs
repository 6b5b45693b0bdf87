/*
 * A plug-in that opens a video file path as an IVideoFileSource, built on the graphics devices and
 * context passed in.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource;

public interface IVideoFileSourcePlugin : IPlugin
{
    /// <summary>
    /// 指定した動画ファイルのファイルソースを作成する
    /// </summary>
    /// <param name="devices">DirectXのデバイスとコンテキスト</param>
    /// <param name="filePath">ファイルのパス</param>
    /// <returns>作成したファイルソース</returns>
    IVideoFileSource CreateVideoFileSource(IGraphicsDevicesAndContext devices, string filePath);
}
