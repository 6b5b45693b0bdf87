namespace YukkuriMovieMaker.Plugin.Update;

/// <summary>
/// 説明のフォーマット
/// </summary>
public enum DescriptionFormat
{
    /// <summary>
    /// Selects how Description text is rendered.
    /// </summary>
    PlainText,
    Markdown,
}
