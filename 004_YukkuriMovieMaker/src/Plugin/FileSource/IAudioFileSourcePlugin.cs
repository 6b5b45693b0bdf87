namespace YukkuriMovieMaker.Plugin.FileSource;

/// <summary>
/// audioTrackIndex selects one of several audio tracks in files that have more than one.
/// </summary>
public interface IAudioFileSourcePlugin : IPlugin
{
    /// <summary>
    /// 指定した音声ファイルのファイルソースを作成する
    /// </summary>
    /// <param name="filePath">ファイルのパス</param>
    /// <param name="audioTrackIndex">音声トラックのインデックス</param>
    /// <returns>作成したファイルソース</returns>
    IAudioFileSource CreateAudioFileSource(string filePath, int audioTrackIndex);
}
