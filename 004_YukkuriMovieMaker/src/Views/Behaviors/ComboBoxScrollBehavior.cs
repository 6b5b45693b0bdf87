/*
 * Lets a WPF ComboBox step its selection one item per wheel notch while the right button, Ctrl or
 * Shift is held. A right-button press captures the mouse and clears a flag, a successful wheel
 * step sets it, and the right-button release is marked handled only if the flag is set.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public class ComboBoxScrollBehavior : Behavior<ComboBox>
    {
        bool isScrolled = false;
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;

            AssociatedObject.PreviewMouseRightButtonDown += AssociatedObject_PreviewMouseRightButtonDown;
            AssociatedObject.PreviewMouseRightButtonUp += AssociatedObject_PreviewMouseRightButtonUp;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;

            AssociatedObject.PreviewMouseRightButtonDown -= AssociatedObject_PreviewMouseRightButtonDown;
            AssociatedObject.PreviewMouseRightButtonUp -= AssociatedObject_PreviewMouseRightButtonUp;
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.RightButton != MouseButtonState.Pressed && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                return;
            }
            e.Handled = true;

            var selected = AssociatedObject.SelectedItem;
            var items = AssociatedObject.Items;
            // A negative delta (wheel down) moves to the next item, e.g. selected index 2 becomes
            // 3.
            var delta = e.Delta < 0 ? +1 : -1;

            // With no selection, IndexOf gives -1, so wheel down picks item 0 and wheel up is
            // ignored.
            var targetIndex = items.IndexOf(selected) + delta;

            // Selection does not wrap at either end.
            if (targetIndex < 0 || items.Count <= targetIndex)
            {
                return;
            }
            var target = items[targetIndex];

            AssociatedObject.SelectedItem = target;
            isScrolled = true;
        }

        private void AssociatedObject_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture sends the release here even if the pointer leaves the control.
            AssociatedObject.CaptureMouse();
            isScrolled = false;
        }

        private void AssociatedObject_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            AssociatedObject.ReleaseMouseCapture();
            if (isScrolled)
            {
                e.Handled = true;
            }
        }
    }
}
