using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace YukkuriMovieMaker.Controls.AvalonEdit.FoldingStrategy;

/// <summary>
/// Allows producing foldings from a document based on braces.
/// </summary>
public class BraceFoldingStrategy : IFoldingStrategy
{
    public char OpeningBrace { get; set; }

    public char ClosingBrace { get; set; }
    /// <summary>
    /// Creates a new BraceFoldingStrategy.
    /// </summary>
    public BraceFoldingStrategy()
    {
        OpeningBrace = '{';
        ClosingBrace = '}';
    }

    /// <summary>
    /// No parse errors are tracked, so firstErrorOffset is always -1, meaning there is no error
    /// position.
    /// </summary>
    public void UpdateFoldings(FoldingManager manager, TextDocument document)
    {
        int firstErrorOffset;
        var foldings = CreateNewFoldings(document, out firstErrorOffset);
        manager.UpdateFoldings(foldings, firstErrorOffset);
    }

    /// <summary>
    /// Create <see cref="NewFolding"/>s for the specified document.
    /// </summary>
    public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
    {
        firstErrorOffset = -1;
        return CreateNewFoldings(document);
    }

    /// <summary>
    /// Create <see cref="NewFolding"/>s for the specified document.
    /// </summary>
    public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
    {
        // Single pass with a stack of opening offsets. Unmatched closing braces are ignored,
        // unmatched openings never fold, and braces inside strings or comments count too.
        var newFoldings = new List<NewFolding>();

        var startOffsets = new Stack<int>();
        var lastNewLineOffset = 0;
        var openingBrace = OpeningBrace;
        var closingBrace = ClosingBrace;
        for (var i = 0; i < document.TextLength; i++)
        {
            var c = document.GetCharAt(i);
            if (c == openingBrace)
            {
                startOffsets.Push(i);
            }
            else if (c == closingBrace && startOffsets.Count > 0)
            {
                var startOffset = startOffsets.Pop();
                // don't fold if opening and closing brace are on the same line
                if (startOffset < lastNewLineOffset)
                {
                    newFoldings.Add(new NewFolding(startOffset, i + 1));
                }
            }
            else if (c == '\n' || c == '\r')
            {
                // CR and LF both count, so CRLF simply sets the offset twice.
                lastNewLineOffset = i + 1;
            }
        }
        // Inner braces close first, so folds are produced in end order. The folding manager
        // expects them sorted by start offset.
        newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
        return newFoldings;
    }
}
