/*
 * A video encoding plug-in offers a settings view, its output extension and its path mode. It
 * creates a writer for a given path and VideoInfo. Any resources it needs can be checked for and
 * downloaded before writing.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Plugin.FileWriter;

/// <summary>
/// ビデオエンコードを行うプラグインのインターフェイス
/// </summary>
public interface IVideoFileWriterPlugin : IPlugin
{
    UIElement GetVideoConfigView(string projectName, VideoInfo videoInfo, int length);
    /// <summary>
    /// Tells callers whether to ask the user for a folder, a file, or no path.
    /// </summary>
    VideoFileWriterOutputPath OutputPathMode { get; }

    /// <summary>
    /// 出力拡張子を返す（"mp4" など。先頭のドットは無し）
    /// </summary>
    /// <returns>出力拡張子</returns>
    string GetFileExtention();

    bool NeedDownloadResources();

    /// <summary>
    /// Takes a progress reporter and a cancellation token for the download.
    /// </summary>
    Task DownloadResources(ProgressMessage progress, CancellationToken token);

    /// <summary>
    /// 指定されたパスと動画情報でビデオファイルライターを作成する
    /// </summary>
    /// <param name="path">出力先のパス</param>
    /// <param name="videoInfo">動画情報</param>
    /// <returns>作成したビデオファイルライター</returns>
    IVideoFileWriter CreateVideoFileWriter(string path, VideoInfo videoInfo);
}
