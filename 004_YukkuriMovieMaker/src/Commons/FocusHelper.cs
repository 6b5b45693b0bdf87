using System.Windows.Input;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>Moves keyboard focus away from an editor to the content of its window.</summary>
    public static class FocusHelper
    {
        public static void FocusWindowContent(DependencyObject element)
        {
            var window = Window.GetWindow(element);
            if (window?.Content is IInputElement content)
            {
                FocusManager.SetFocusedElement(window, content);
                Keyboard.Focus(content);
            }
            else
            {
                Keyboard.ClearFocus();
            }
        }
    }
}
