/*
 * Reports the Slider's Value to the actions as it changes. This happens during a mouse drag, when
 * the left button is released, and on arrow-key presses. All three handlers listen on preview
 * events.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows.Controls;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Triggers
{
    class SlideValueChangedTrigger : TriggerBase<Slider>
    {
        /// <summary>
        /// Plain CLR property, so it can be set in XAML but cannot be a binding target. Set it to
        /// false to report only on release and on keys.
        /// </summary>
        public bool IsInvokeOnMouseMove { get; set; } = true;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseMove += AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseMove -= AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tests whether any arrow key is currently down, not e.Key. A key pressed while an
            // arrow is held, such as Home with Up down, also fires.
            if (Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right))
            {
                InvokeActions(AssociatedObject.Value);
            }
        }

        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // IsMouseCaptureWithin is true while the slider or its thumb holds the mouse capture,
            // such as during a thumb drag. Simply hovering does not fire.
            if (IsInvokeOnMouseMove && AssociatedObject.IsMouseCaptureWithin)
            {
                InvokeActions(AssociatedObject.Value);
            }
        }

        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button release with the left button now up reports a value. Right or
            // middle releases are ignored.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                InvokeActions(AssociatedObject.Value);
            }
        }
    }
}
