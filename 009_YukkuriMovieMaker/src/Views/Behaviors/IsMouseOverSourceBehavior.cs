/*
 * Exposes whether the mouse is over the attached element as a bindable dependency property, set to
 * true on MouseEnter and false on MouseLeave.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    internal class IsMouseOverSourceBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Defaults to false; if the pointer is already over the element when the behavior
        /// attaches, it stays false until the next MouseEnter.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register(nameof(IsMouseOver), typeof(bool), typeof(IsMouseOverSourceBehavior), new PropertyMetadata(false));

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }


        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
        }

        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            IsMouseOver = true;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseOver = false;
        }
    }
}
