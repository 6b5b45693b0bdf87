using System.Collections.Immutable;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>The text and its decorations when the rich text editor submits.</summary>
    public class RichTextEditorSubmitEventArgs(string text, ImmutableList<Commons.TextDecoration>? decorations) : EventArgs
    {
        public string Text { get; } = text;
        public ImmutableList<Commons.TextDecoration>? Decorations { get; } = decorations;
    }
}
