namespace YukkuriMovieMaker.Commons;

/// <summary>
/// Half lets two editors share one row; FullWidth spans the whole row.
/// </summary>
public enum PropertyEditorSize
{
    Normal,
    FullWidth,
    Half,
    // The sizes below are the ones the editor attributes name.
    Default,
    Small,
    Large,
    Larger,
    Double,
    Full,
    FillEditor,
    Custom,
}
