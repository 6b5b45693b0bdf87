/*
 * Tells the caller what output destination a video writer needs picked.
 */
namespace YukkuriMovieMaker.Plugin.FileWriter;

public enum VideoFileWriterOutputPath
{
    /// <summary>出力パスなしでも問題ない。</summary>
    None,
    /// <summary>フォルダーの選択が必要。</summary>
    Directory,
    /// <summary>ファイルの保存先の選択が必要。</summary>
    File,
    /// <summary>ファイルの保存先の選択が必要。拡張子はプラグインが決める。</summary>
    Fixed_File,
}
