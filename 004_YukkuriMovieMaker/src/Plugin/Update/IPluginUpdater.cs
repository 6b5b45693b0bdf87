using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Update;

/// <summary>
/// GetUpdatesAsync may return an empty array when no update exists.
/// </summary>
public interface IPluginUpdater
{
    /// <summary>
    /// プラグインのUpdater更新URL
    /// </summary>
    string PluginUrl { get; }

    /// <summary>
    /// 現在のプラグインのバージョン
    /// </summary>
    PluginVersion CurrentVersion { get; }

    /// <summary>
    /// 更新
    /// </summary>
    Task<IPluginUpdateInfo[]> GetUpdatesAsync();
}
