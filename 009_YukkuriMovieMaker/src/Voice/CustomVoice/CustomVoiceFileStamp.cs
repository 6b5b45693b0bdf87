/*
 * Captures a file's path, size and last UTC write time in a record compared by value, so two
 * stamps are equal only when all three match.
 */
namespace YukkuriMovieMaker.Voice.CustomVoice
{
    /// <summary>
    /// ファイルの「メタ情報」（サイズ・最終更新日時）だけを保持する軽量ハッシュ。
    /// キャッシュキーの一部として使えばファイル入れ替えを検知できる。
    /// パスそのものだけだと、同じ文言で生成した別キャラのWAVでもキーが同じになり
    /// 先頭がハズレなキャッシュを使うバグが起こる。
    /// </summary>
    public sealed record CustomVoiceFileStamp(string FilePath, long Length, DateTime LastWriteTimeUtc)
    {
        /// <summary>
        /// Returns null when the file does not exist, so callers must handle a missing file.
        /// </summary>
        public static CustomVoiceFileStamp? FromFile(string filePath)
        {
            var info = new FileInfo(filePath);
            if (!info.Exists)
            {
                return null;
            }

            return new CustomVoiceFileStamp(filePath, info.Length, info.LastWriteTimeUtc);
        }
    }
}
