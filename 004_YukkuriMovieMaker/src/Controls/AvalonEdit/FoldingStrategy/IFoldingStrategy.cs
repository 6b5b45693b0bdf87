using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace YukkuriMovieMaker.Controls.AvalonEdit.FoldingStrategy;

/// <summary>Computes the folds of a code editor's document and hands them to its folding manager.</summary>
public interface IFoldingStrategy
{
    void UpdateFoldings(FoldingManager manager, TextDocument document);
}
