/*
 * Lets a UI element accept drops of this application's JSON data: timeline items, video effects or
 * audio effects. The handlers wrap the drag data in DataObjectFormatHandlerEx, which decides
 * whether the data qualifies. A drop first activates the owning window. It then holds the optional
 * AsyncAwaitStatus lock while loading, and passes the loaded objects to the actions.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Views.Triggers
{
    class DropYMM4JsonTrigger : TriggerBase<UIElement>
    {
        /// <summary>
        /// Optional bindable status object, null by default. When it is set, it is locked for the
        /// whole time a drop is processed.
        /// </summary>
        public AsyncAwaitStatus AsyncAwaitStatus
        {
            get { return (AsyncAwaitStatus)GetValue(AsyncAwaitStatusProperty); }
            set { SetValue(AsyncAwaitStatusProperty, value); }
        }

        public static readonly DependencyProperty AsyncAwaitStatusProperty =
            DependencyProperty.Register(nameof(AsyncAwaitStatus), typeof(AsyncAwaitStatus), typeof(DropYMM4JsonTrigger), new PropertyMetadata(null));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewDragOver += AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop += AssociatedObject_Drop;
            AssociatedObject.AllowDrop = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewDragOver -= AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        void AssociatedObject_PreviewDragOver(object sender, DragEventArgs e)
        {
            var data = DataObjectFormatHandlerEx.FromDataObject(e.Data);
            // Any data this handler recognises gets the copy cursor, and the event is marked
            // handled.
            if (data.HasAnyYMM4Json())
            {
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        /// <summary>
        /// async void, because event handlers must return void. The drop event returns to WPF at
        /// the first await, before the items are loaded.
        /// </summary>
        async void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            var data = DataObjectFormatHandlerEx.FromDataObject(e.Data);
            if (data.HasAnyYMM4Json())
            {
                // The window is brought forward and its content focused before any data is
                // processed.
                ActivateWindow();

                // Using with a null resource is allowed in C#, so with no status object set, the
                // block runs without a lock.
                using (AsyncAwaitStatus?.Lock(true))
                {
                    // Only one kind is passed on, checked in this order: items, then video
                    // effects, then audio effects. Items are the only kind loaded asynchronously.
                    if (data.HasItems())
                    {
                        var items = await data.GetItemsAsync();
                        InvokeActions(items);
                    }
                    else if (data.HasVideoEffects())
                    {
                        var items = data.GetVideoEffects();
                        InvokeActions(items);
                    }
                    else if (data.HasAudioEffects())
                    {
                        var items = data.GetAudioEffects();
                        InvokeActions(items);
                    }

                    // Handled is set even when none of the three kinds matched.
                    e.Handled = true;
                }
            }
        }

        private void ActivateWindow()
        {
            var window = Window.GetWindow(AssociatedObject);
            window.Activate();

            // Focus is moved to the window's content through FocusHelper, after activation.
            FocusHelper.FocusWindowContent(AssociatedObject);
        }
    }
}
