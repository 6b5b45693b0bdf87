using System.Collections.Generic;

namespace YukkuriMovieMaker.Controls.AvalonEdit.AutoCompletionStrategy;

/// <summary>
/// Offers completion words for a code editor: enteredText is what was just typed, textToCaret the
/// line up to the caret, text the whole document.
/// </summary>
public interface IAutoCompletionStrategy
{
    IEnumerable<string> GetCompletionItems(string enteredText, string textToCaret, string text);
}
