using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Listens to a MessageViewModel bound to ViewModel and answers its requests in OnRequested.
    /// </summary>
    public abstract class MessageBehavior<TViewModel, TEventArgs> : Behavior<FrameworkElement>
        where TViewModel : MessageViewModel<TEventArgs>
        where TEventArgs : EventArgs
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(TViewModel), typeof(MessageBehavior<TViewModel, TEventArgs>), new PropertyMetadata(null, OnViewModelChanged));

        public TViewModel? ViewModel
        {
            get => (TViewModel?)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (MessageBehavior<TViewModel, TEventArgs>)d;
            if (e.OldValue is TViewModel oldViewModel)
                oldViewModel.Requested -= behavior.OnRequested;
            if (e.NewValue is TViewModel newViewModel)
                newViewModel.Requested += behavior.OnRequested;
        }

        protected abstract void OnRequested(object? sender, TEventArgs e);
    }
}
