/*
 * Declares the routed commands the rich text editor binds on its text box. Each is created once,
 * when the class initialises, with its own name as both text and name, this class as owner, and no
 * input gestures of its own. Because they are static, every editor and every command source shares
 * the same instances.
 */
using System.Windows.Input;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>Commands the rich text editor binds on its text box.</summary>
    public static class RichTextEditorCommands
    {
        /// <summary>
        /// Routed commands are matched by instance, so handlers must bind these exact objects; a
        /// new RoutedUICommand with the same name would not reach them.
        /// </summary>
        public static RoutedUICommand ResetStyle { get; } = new(nameof(ResetStyle), nameof(ResetStyle), typeof(RichTextEditorCommands));
        public static RoutedUICommand ChangeFontAndColor { get; } = new(nameof(ChangeFontAndColor), nameof(ChangeFontAndColor), typeof(RichTextEditorCommands));
        public static RoutedUICommand IncreaseFontSize { get; } = new(nameof(IncreaseFontSize), nameof(IncreaseFontSize), typeof(RichTextEditorCommands));
        public static RoutedUICommand DecreaseFontSize { get; } = new(nameof(DecreaseFontSize), nameof(DecreaseFontSize), typeof(RichTextEditorCommands));
        public static RoutedUICommand ToggleBold { get; } = new(nameof(ToggleBold), nameof(ToggleBold), typeof(RichTextEditorCommands));
        public static RoutedUICommand ToggleItalic { get; } = new(nameof(ToggleItalic), nameof(ToggleItalic), typeof(RichTextEditorCommands));
        public static RoutedUICommand ToggleUnderline { get; } = new(nameof(ToggleUnderline), nameof(ToggleUnderline), typeof(RichTextEditorCommands));
        public static RoutedUICommand ToggleStrikethrough { get; } = new(nameof(ToggleStrikethrough), nameof(ToggleStrikethrough), typeof(RichTextEditorCommands));
        /// <summary>
        /// Text is the plain name string, not a localised label, so anything that shows
        /// Command.Text shows this identifier.
        /// </summary>
        public static RoutedUICommand ToggleFont { get; } = new(nameof(ToggleFont), nameof(ToggleFont), typeof(RichTextEditorCommands));
        public static RoutedUICommand ToggleAllowStyledPastingFromOtherApps { get; } = new(nameof(ToggleAllowStyledPastingFromOtherApps), nameof(ToggleAllowStyledPastingFromOtherApps), typeof(RichTextEditorCommands));
        public static RoutedUICommand PasteWithoutStyle { get; } = new(nameof(PasteWithoutStyle), nameof(PasteWithoutStyle), typeof(RichTextEditorCommands));
        /// <summary>
        /// Like the toggles, this takes no parameter here; what it switches to is left to the
        /// handler bound for it.
        /// </summary>
        public static RoutedUICommand ChangeLineBreakMode { get; } = new(nameof(ChangeLineBreakMode), nameof(ChangeLineBreakMode), typeof(RichTextEditorCommands));
    }
}
