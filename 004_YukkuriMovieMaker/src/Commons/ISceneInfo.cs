using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Commons;

/// <summary>
/// Width, Height, FPS and AudioSamplingRate describe this scene alone and may differ from the
/// project that embeds it.
/// </summary>
public interface ISceneInfo
{
    /// <summary>
    /// シーンのguid
    /// </summary>
    Guid ID { get; }
    /// <summary>
    /// シーン名
    /// </summary>
    string Name {
        get;
    }
    /// <summary>
    /// 幅
    /// </summary>
    int Width {
        get;
    }
    /// <summary>
    /// 高さ
    /// </summary>
    int Height {
        get;
    }
    /// <summary>
    /// 動画のフレームレート
    /// </summary>
    int FPS {
        get;
    }
    /// <summary>
    /// 音声のサンプリングレート
    /// </summary>
    int AudioSamplingRate { get; }
    /// <summary>
    /// Length of the scene measured in frames.
    /// </summary>
    Player.Video.FrameTime Duration { get; }

    /// <summary>
    /// 動画ソースを作成する
    /// </summary>
    bool TryCreateVideoSource(out ITimelineSourceAndDevices source);
    /// <summary>
    /// 動画ソースを作成する
    /// </summary>
    bool TryCreateVideoSource(IGraphicsDevicesAndContext devices, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ITimelineSource? source);

    /// <summary>
    /// 音声ソースを作成する
    /// </summary>
    bool TryCreateAudioSource(out IAudioStream source);
}
