/*
 * Moves keyboard focus to the active timeline's text box when Enter is pressed or a character key
 * is typed anywhere in the window. On Loaded it hooks the window's PreviewKeyDown, KeyDown and
 * PreviewMouseDown. KeyDown records which element Tab moved focus to and a mouse press clears that
 * record, so Enter or Space still presses a button reached by Tab. PreviewKeyDown applies the
 * exclusions and then calls SetFocus, which finds the MainViewModel through the window's or its
 * owner's DataContext.
 */
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using static YukkuriMovieMaker.Commons.FocusHelper;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Enterキーで縦時間軸のテキストボックスにフォーカス
    /// </summary>
    class FocusToActiveTimelineTextBoxOnPressEnterBehavior : Behavior<Window>, IFocusable
    {
        /// <summary>
        /// Element that the most recent Tab press focused; null after any mouse press.
        /// </summary>
        private IInputElement? focusedByTab;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(AssociatedObject);
            if (window != null)
            {
                window.PreviewKeyDown += Window_PreviewKeyDown;
                window.KeyDown += Window_KeyDown;
                window.PreviewMouseDown += Window_PreviewMouseDown;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            var window = Window.GetWindow(AssociatedObject);
            if (window != null)
            {
                window.PreviewKeyDown -= Window_PreviewKeyDown;
                window.KeyDown -= Window_KeyDown;
                window.PreviewMouseDown -= Window_PreviewMouseDown;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // BeginInvoke runs after the current key event has been processed, so the read
                // sees the element that Tab navigation moved focus to.
                Dispatcher.BeginInvoke(() =>
                {
                    focusedByTab = Keyboard.FocusedElement;
                });
            }
        }

        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            focusedByTab = null;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any modifier, including Shift, leaves the key alone, so shortcuts and Shift+letter
            // are not taken over.
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }

            var preFocusedElement = Keyboard.FocusedElement;
            // Focus is already in a text editor or in a control that uses these keys itself, so
            // nothing is redirected.
            if (preFocusedElement is TextBox or System.Windows.Controls.RichTextBox or ITextEditorComponent or MenuItem or ComboBoxItem or DataGridCell)
            {
                return;
            }

            // Enter and Space keep their normal action on a Button or ToggleButton only when it
            // was reached by Tab; one that was clicked is not protected, because the click cleared
            // focusedByTab.
            if (e.Key is Key.Enter or Key.Space)
            {
                //Tabでフォーカスしたボタンはそのまま押せるようにする
                if (Keyboard.FocusedElement == focusedByTab)
                {
                    if (Keyboard.FocusedElement is Button)
                    {
                        return;
                    }
                    if (Keyboard.FocusedElement is System.Windows.Controls.Primitives.ToggleButton)
                    {
                        return;
                    }
                }

                if (Keyboard.FocusedElement is ComboBoxItem)
                {
                    return;
                }
            }

            // Space is also left to a ComboBox that was reached by Tab.
            if (e.Key == Key.Space && Keyboard.FocusedElement == focusedByTab && Keyboard.FocusedElement is ComboBox)
            {
                return;
            }

            //IMEの入力中でもEnterを押すとフォーカスするモード
            //TSF3.0のMSIMEで入力中にEnterを押すと、候補のウィンドウが出たまま残ること対策
            if (YukkuriMovieMaker.Settings.YMMSettings.Default.IsIMECompatibilityMode2)
            {
                // When an IME consumes the key, e.Key is ImeProcessed and the real key is in
                // ImeProcessedKey, so both are checked.
                if (e.Key == Key.Enter || e.ImeProcessedKey == Key.Enter)
                {
                    if (TSF3MSIMEHelper.IsTSF3MSIME())
                    {
                        // Focus moves later through the dispatcher, while the Enter key is marked
                        // handled right away.
                        Dispatcher.BeginInvoke(SetFocus);
                        e.Handled = true;
                        return;
                    }
                }
            }

            if (e.Key == Key.Enter || e.ImeProcessedKey == Key.Enter)
            {
                // Enter is marked handled so it does nothing else; character keys are left
                // unhandled and keep routing after focus moves.
                SetFocus();
                e.Handled = true;
            }
            else if (CheckKey(e.Key) || CheckKey(e.ImeProcessedKey))
            {
                SetFocus();
            }
        }

        public void SetFocus()
        {
            // The window's own DataContext is tried first, then its owner's, so the same behavior
            // also works on windows owned by the main window.
            var mainViewModel = (AssociatedObject as FrameworkElement)?.DataContext as MainViewModel ?? AssociatedObject?.Owner?.DataContext as MainViewModel;
            var activeTimeline = mainViewModel?.ActiveTimelineViewModel;
            if (activeTimeline is null)
            {
                return;
            }
            activeTimeline.FocusToTextBox();
        }

        /// <summary>
        /// 文字入力ならTrue
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static bool CheckKey(Key key)
        {
            // Letters A–Z, top-row and numpad digits, the Oem punctuation range, the IME convert
            // and non-convert keys and DbeDbcsChar count as input; for example Key.F1, Key.Left
            // and Key.Escape return false.
            return key switch
            {
                Key.ImeConvert or Key.ImeNonConvert or >= Key.D0 and <= Key.D9 or >= Key.A and <= Key.Z or >= Key.NumPad0 and <= Key.NumPad9 or >= Key.Oem1 and <= Key.Oem102 or Key.DbeDbcsChar => true,
                _ => false,
            };
        }
    }
}
