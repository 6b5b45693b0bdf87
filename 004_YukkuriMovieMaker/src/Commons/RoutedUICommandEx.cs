using System.Windows.Input;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A routed command whose menu text can also carry its shortcut, e.g. "Undo (Ctrl+Z)".
    /// </summary>
    public class RoutedUICommandEx(string text, string name, Type ownerType) : RoutedUICommand(text, name, ownerType)
    {
        string textWithShortcut = text;

        public string TextWithShortcut
        {
            get => textWithShortcut;
            set => textWithShortcut = value;
        }
    }
}
