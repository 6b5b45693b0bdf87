using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Commons;

/// <summary>
/// 図形などが持つエディター画面の情報
/// </summary>
public interface IEditorInfo
{
    /// <summary>
    /// 時間の編集範囲、全時間からの相対位置
    /// </summary>
    Player.Video.FrameTime TimelinePosition { get; }
    /// <summary>
    /// 時間の編集範囲、全時間からの相対長さ
    /// </summary>
    Player.Video.FrameTime TimelineDuration { get; }

    /// <summary>
    /// 時間の編集範囲、アイテム自身からの相対位置
    /// </summary>
    Player.Video.FrameTime ItemPosition { get; }
    /// <summary>
    /// 時間の編集範囲、アイテム自身からの相対時間
    /// </summary>
    Player.Video.FrameTime ItemDuration { get; }

    /// <summary>
    /// レイヤー
    /// </summary>
    int Layer { get; }
    /// <summary>
    /// 立ち絵
    /// </summary>
    TachieDescription Tachie { get; }
    /// <summary>
    /// 声
    /// </summary>
    VoiceDescription Voice { get; }

    /// <summary>
    /// ビデオの情報
    /// </summary>
    VideoInfo VideoInfo { get; }


    /// <summary>
    /// タイムライン動画ソースを作成して返す
    /// </summary>
    ITimelineSourceAndDevices CreateTimelineVideoSource();
    /// <summary>
    /// タイムライン音声ソースを作成して返す
    /// </summary>
    IAudioStream CreateTimelineAudioSource();

    /// <summary>
    /// エディターの種類
    /// </summary>
    EditorType EditorType { get; }

    /// <summary>
    /// キーフレーム情報
    /// </summary>
    KeyFrames KeyFrames { get; }

    /// <summary>
    /// シーン情報を返す
    /// </summary>
    IEnumerable<ISceneInfo> GetSceneInfos();

    /// <summary>
    /// アイテムのエフェクトを適用したビデオソースを作成して返す
    /// </summary>
    ITimelineSourceAndDevices CreateItemVideoSource(VideoEffectSelection selection);
    /// <summary>
    /// アイテムのエフェクトを適用した音声ソースを作成して返す
    /// </summary>
    IAudioStream CreateItemAudioSource(AudioEffectSelection selection);
}
