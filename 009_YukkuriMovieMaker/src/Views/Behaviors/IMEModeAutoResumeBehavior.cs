/*
 * Turns the IME off when a text box inside the attached element loses focus and restores the saved
 * IME state when a text box regains focus. Both steps run only with IsIMECompatibilityMode2 on and
 * when TSF3MSIMEHelper reports that IME. The FocusManager handlers receive routed focus events
 * from every descendant, so one behavior covers all text boxes beneath the element.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class IMEModeAutoResumeBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// DoNotCare means nothing has been saved yet, so OnGotFocus restores nothing before the
        /// first loss. A single value is shared by every text box under the element, so the
        /// restored state comes from whichever box lost focus last.
        /// </summary>
        private InputMethodState lastIMEState = InputMethodState.DoNotCare;
        protected override void OnAttached()
        {
            base.OnAttached();

            FocusManager.AddGotFocusHandler(AssociatedObject, OnGotFocus);
            FocusManager.AddLostFocusHandler(AssociatedObject, OnLostFocus);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();


            FocusManager.RemoveGotFocusHandler(AssociatedObject, OnGotFocus);
            FocusManager.RemoveLostFocusHandler(AssociatedObject, OnLostFocus);
        }

        /// <summary>
        /// フォーカスが外れたときにこの処理をすると、AvalonEditなどで不都合が起こる
        /// 未確定の文字が消えてしまう
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (!YMMSettings.Default.IsIMECompatibilityMode2)
            {
                return;
            }
            if (e.OriginalSource is not TextBoxBase)
            {
                return;
            }
            if (!TSF3MSIMEHelper.IsTSF3MSIME())
            {
                return;
            }

            // The current state is read before it is switched off; doing this the other way round
            // would save Off.
            lastIMEState = InputMethod.Current.ImeState;
            InputMethod.Current.ImeState = InputMethodState.Off;
        }

        /// <summary>
        /// <see cref="OnLostFocus(object, RoutedEventArgs)"/> とのセット
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (!YMMSettings.Default.IsIMECompatibilityMode2)
            {
                return;
            }
            if (e.OriginalSource is not TextBoxBase)
            {
                return;
            }
            if (!TSF3MSIMEHelper.IsTSF3MSIME())
            {
                return;
            }

            // Skipped until a state has been saved.
            if (lastIMEState != InputMethodState.DoNotCare)
            {
                InputMethod.Current.ImeState = lastIMEState;
            }
        }
    }
}
