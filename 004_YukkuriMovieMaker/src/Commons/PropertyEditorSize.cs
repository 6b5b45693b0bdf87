namespace YukkuriMovieMaker.Commons;

/// <summary>
/// Half lets two editors share one row; FullWidth spans the whole row.
/// </summary>
public enum PropertyEditorSize
{
    Normal,
    FullWidth,
    Half
}
