using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Tachie;

/// <summary>
/// 立ち絵のソース
/// </summary>
public interface ITachieSource2 : ITachieSource
{
    /// <summary>
    /// 更新する
    /// </summary>
    void Update(TachieSourceDescription desc);
}
