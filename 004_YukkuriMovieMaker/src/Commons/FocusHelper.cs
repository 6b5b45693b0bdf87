using System.Windows.Input;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>Moves keyboard focus away from an editor to the content of its window.</summary>
    public static class FocusHelper
    {
        /// <summary>An element that chooses its own focus target when focus is requested.</summary>
        public interface IFocusable
        {
            void SetFocus();
        }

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
