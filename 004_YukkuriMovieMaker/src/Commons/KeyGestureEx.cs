using System.Windows.Input;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// A key gesture that, unlike <see cref="KeyGesture"/>, takes any key with any modifiers
    /// (a letter alone, or Key.None for "no shortcut", which matches nothing).
    /// </summary>
    public class KeyGestureEx(Key key, ModifierKeys modifiers) : InputGesture
    {
        public Key Key { get; } = key;
        public ModifierKeys Modifiers { get; } = modifiers;

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (Key == Key.None || inputEventArgs is not KeyEventArgs e) return false;
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            return key == Key && Keyboard.Modifiers == Modifiers;
        }
    }
}
