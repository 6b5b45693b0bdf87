/*
 * A toggle button that acts as a drop-down: checking it opens a context menu placed below the
 * button, and closing the menu unchecks it again. The menu comes from the ContextMenu property or,
 * if that is empty, from ContextMenuFactory the first time it is needed. The mouse-down and
 * mouse-up handlers work as a pair through isClickable, so a press made while the menu is open
 * does not toggle the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using Control = System.Windows.Controls.Control;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;


namespace YukkuriMovieMaker.Controls
{
    public class DropDownButton : ToggleButton
    {
        /// <summary>
        /// Set by an accepted mouse-down and consumed by the next mouse-up. A mouse-up without such
        /// a press is swallowed.
        /// </summary>
        private bool isClickable = false;

        internal Func<ContextMenu?>? ContextMenuFactory { get; set; }

        public DropDownButton()
        {
            PreviewMouseDown += DropDownButton_PreviewMouseDown;
            PreviewMouseUp += DropDownButton_PreviewMouseUp;
            Checked += DropDownButton_Checked;
            Unchecked += DropDownButton_Unchecked;
            Click += DropDownButton_Click;
        }

        private void DropDownButton_Click(object sender, RoutedEventArgs e)
        {
            // Marks Click handled so it does not bubble on to parent elements once the toggle has
            // happened.
            e.Handled = true;
        }

        /// <summary>
        /// When the context menu is replaced, moves the Closed subscription from the old menu to
        /// the new one and clears the old menu's PlacementTarget, so only the current menu can
        /// uncheck the button.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != FrameworkElement.ContextMenuProperty || e.OldValue == e.NewValue)
            {
                return;
            }

            if (e.OldValue is ContextMenu oldContextMenu)
            {
                oldContextMenu.PlacementTarget = null;
                oldContextMenu.Closed -= ContextMenu_Closed;
            }

            if (e.NewValue is ContextMenu newContextMenu)
            {
                newContextMenu.Closed += ContextMenu_Closed;
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            IsChecked = false;
        }

        private void DropDownButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press while the menu is open is swallowed and isClickable stays false, so the
            // matching mouse-up is swallowed too and the button does not toggle.
            if (ContextMenu is not null && ContextMenu.IsOpen)
            {
                e.Handled = true;
                return;
            }
            isClickable = true;
            return;
        }

        private void DropDownButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!isClickable)
            {
                e.Handled = true;
                return;
            }
            isClickable = false;
            return;
        }

        private void DropDownButton_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can also come from setting IsChecked directly, so the menu is created here
            // as well as in OnToggle.
            EnsureContextMenu();
            if (ContextMenu is null)
            {
                return;
            }
            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = PlacementMode.Bottom;
            ContextMenu.IsOpen = true;
        }

        protected override void OnToggle()
        {
            // Creates the menu before the base toggle raises Checked.
            EnsureContextMenu();
            base.OnToggle();
        }

        private void EnsureContextMenu()
        {
            if (ContextMenu is null)
            {
                ContextMenu = ContextMenuFactory?.Invoke();
            }
        }

        private void DropDownButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking, for example when the menu closes, passes focus to
            // FocusHelper.FocusWindowContent.
            FocusHelper.FocusWindowContent(this);
        }
    }
}
