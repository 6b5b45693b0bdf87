/*
 * A plug-in that creates audio-spectrum parameters over a SharedDataStore. Its flags state whether
 * exo shape output and exo mask output are supported.
 */
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Plugin.Shape;

public interface IAudioSpectrumPlugin : IPlugin
{
    /// <summary>
    /// インスタンスを作成して返す
    /// </summary>
    IAudioSpectrumParameter CreateAudioSpectrumParameter(SharedDataStore sharedData);

    /// <summary>
    /// Exo用のフィルタプロパティ文字列の取得に対応しているかどうか
    /// </summary>
    bool IsExoShapeSupported { get; }

    /// <summary>
    /// Exo用のマスク図形プロパティ文字列の取得に対応しているかどうか
    /// </summary>
    bool IsExoMaskSupported { get; }
}
