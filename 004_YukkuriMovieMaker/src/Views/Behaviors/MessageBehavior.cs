/*
 * Keeps the behavior's OnRequested subscribed to the Requested event of whatever view model is
 * bound to Message. The subscription moves when the binding changes and is dropped on detach.
 * Derived classes answer a request by writing into the args they receive.
 */
using Microsoft.Xaml.Behaviors;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Answers the requests of the message view model bound to Message on the element it is
    /// attached to.
    /// </summary>
    public abstract class MessageBehavior<TViewModel, TEventArgs> : Behavior<FrameworkElement>
        where TViewModel : MessageViewModel<TEventArgs>
        where TEventArgs : EventArgs
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(nameof(Message), typeof(TViewModel), typeof(MessageBehavior<TViewModel, TEventArgs>), new PropertyMetadata(null, OnMessageChanged));

        public TViewModel? Message
        {
            get => (TViewModel?)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        /// <summary>
        /// The old view model is unsubscribed before the new one is subscribed, so a replaced view
        /// model no longer reaches this element.
        /// </summary>
        static void OnMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (MessageBehavior<TViewModel, TEventArgs>)d;
            if (e.OldValue is TViewModel oldValue)
                oldValue.Requested -= behavior.OnRequested;
            if (e.NewValue is TViewModel newValue)
                newValue.Requested += behavior.OnRequested;
        }

        protected override void OnDetaching()
        {
            // Without this, the view model's event would keep a reference to the behavior after it
            // leaves the element.
            if (Message is TViewModel message)
                message.Requested -= OnRequested;
            base.OnDetaching();
        }

        protected abstract void OnRequested(object? sender, TEventArgs e);
    }
}
