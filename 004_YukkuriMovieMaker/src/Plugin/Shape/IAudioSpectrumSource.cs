using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Shape;

/// <summary>
/// 音声スペクトラムソース
/// </summary>
public interface IAudioSpectrumSource : IDrawable
{
    /// <summary>
    /// 更新する
    /// </summary>
    void Update(TimelineItemSourceDescription timelineItemSourceDescription, float[] spectrum);
}
