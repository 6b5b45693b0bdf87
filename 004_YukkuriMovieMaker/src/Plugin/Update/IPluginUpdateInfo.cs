using System.Threading;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Update;

/// <summary>
/// Version must follow semantic versioning so updates can be compared with CurrentVersion.
/// </summary>
public interface IPluginUpdateInfo
{
    /// <summary>
    /// 更新情報の表示名（例: リリース名）
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// バージョン番号（semantic versioning必須）
    /// </summary>
    PluginVersion Version { get; }

    /// <summary>
    /// 説明のフォーマット
    /// </summary>
    DescriptionFormat DescriptionFormat { get; }

    /// <summary>
    /// 変更ログ
    /// </summary>
    string Description {
        // Interpret the text according to DescriptionFormat.
        get;
    }

    /// <summary>
    /// プレリリースかどうか
    /// </summary>
    bool IsPrerelease { get; }

    /// <summary>
    /// ダウンロード可能かどうか
    /// </summary>
    bool CanDownload { get; }

    /// <summary>
    /// ダウンロード
    /// </summary>
    /// <param name="dir">ダウンロード先フォルダ</param>
    /// <returns>ダウンロードしたファイルのパス</returns>
    Task<string> DownloadAsync(string dir, ProgressMessage progress, CancellationToken token);
}
