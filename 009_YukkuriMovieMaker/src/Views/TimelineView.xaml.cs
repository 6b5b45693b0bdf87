using Reactive.Bindings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The timeline shown in a document pane; all of its state lives in TimelineViewModel.
    /// The code here only hands the view's geometry and mouse to it where no behavior does:
    /// the scroll viewers' visible regions (Viewport, LayerLabelViewport), the cursor position,
    /// and item drags as TimelineItemDragEventArgs.
    /// </summary>
    public partial class TimelineView : UserControl
    {
        IDisposable? viewportSubscription;

        public TimelineView()
        {
            InitializeComponent();
            DataContextChanged += (_, _) =>
            {
                viewportSubscription?.Dispose();
                viewportSubscription = null;
                if (DataContext is not TimelineViewModel vm)
                    return;
                var canvas = vm.Viewport.Subscribe(r => ScrollTo(CanvasScrollViewer, r));
                var labels = vm.LayerLabelViewport.Subscribe(r => ScrollTo(LabelScrollViewer, r));
                viewportSubscription = System.Reactive.Disposables.Disposable.Create(() => { canvas.Dispose(); labels.Dispose(); });
            };
            Unloaded += (_, _) => { viewportSubscription?.Dispose(); viewportSubscription = null; };
        }

        TimelineViewModel? ViewModel => DataContext as TimelineViewModel;

        static void ScrollTo(ScrollViewer viewer, Rect r)
        {
            if (viewer.HorizontalOffset != r.X) viewer.ScrollToHorizontalOffset(r.X);
            if (viewer.VerticalOffset != r.Y) viewer.ScrollToVerticalOffset(r.Y);
        }

        static Rect RegionOf(ScrollViewer viewer) => new(viewer.HorizontalOffset, viewer.VerticalOffset, viewer.ViewportWidth, viewer.ViewportHeight);

        void CanvasScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (ViewModel is { } vm && vm.Viewport.Value != RegionOf(CanvasScrollViewer))
                vm.Viewport.Value = RegionOf(CanvasScrollViewer);
        }

        void LabelScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (ViewModel is { } vm && vm.LayerLabelViewport.Value != RegionOf(LabelScrollViewer))
                vm.LayerLabelViewport.Value = RegionOf(LabelScrollViewer);
        }

        // The wheel over the canvas scrolls the timeline sideways (the behavior handles it first over the scrollbars).
        void CanvasScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Handled || ViewModel is not { } vm)
                return;
            vm.ScrollTimelineCommand.Execute(e);
            e.Handled = true;
        }

        void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (ViewModel is { } vm)
                vm.TimelineCursorPosition.Value = e.GetPosition((IInputElement)sender);
        }

        void Canvas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (ViewModel is { } vm)
                vm.TimelineCursorPositionWhenRightClick.Value = Mouse.GetPosition((IInputElement)sender);
        }

        void Scale_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel?.TimelineScale.Value is { } scale)
                scale.ActualWidth.Value = e.NewSize.Width;
        }

        void Scale_MouseMove(object sender, MouseEventArgs e)
        {
            if (ViewModel?.TimelineScale.Value is { } scale)
                scale.CursorPosition.Value = e.GetPosition((IInputElement)sender);
        }

        // Enter in the serif box (or the add button) adds the voice item with the box's text and
        // character (AddVoiceItemCommandParameter), then empties the box.
        void AddVoice(KeyEventArgs? e)
        {
            if (ViewModel is not { } vm || !vm.IsAddVoiceCommandEnabled.Value || Settings.CommandSettings.Default[Settings.CommandType.AddVoiceItem] is not { } command)
                return;
            var parameter = vm.AddVoiceItemCommandParameter.Value;
            // The box is emptied only when the voice is added, so the text is not lost.
            if (!command.CanExecute(parameter, this))
                return;
            command.Execute(parameter, this);
            vm.ClearSerifTextCommand.Execute(e!);
        }

        void AddVoiceButton_Click(object sender, RoutedEventArgs e) => AddVoice(null);

        void Serif_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter || Keyboard.Modifiers != ModifierKeys.None)
                return;
            AddVoice(e);
            e.Handled = true;
        }

        // The hovered layer label (its view model shares the hovered index with the others).
        void LayerLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is TimelineLayerLabelItemViewModel label)
                label.IsMouseOver.Value = true;
        }

        void LayerLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is TimelineLayerLabelItemViewModel label)
                label.IsMouseOver.Value = false;
        }

        // An item drag: the press point and the offset from it, both in the item's own coordinates
        // (the item moves or resizes under the mouse, which is what its commands expect).
        ICommand? dragCommand;
        Point dragFrom;
        bool isDragged;

        void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not FrameworkElement element || element.DataContext is not TimelineItemViewModel item)
                return;
            dragCommand = (e.OriginalSource as FrameworkElement)?.Tag switch
            {
                "Head" => item.ResizeHeadCommand,
                "Foot" => item.ResizeFootCommand,
                _ => item.MoveCommand,
            };
            if (dragCommand == item.MoveCommand)
                item.SelectCommand.Execute(null);
            dragFrom = e.GetPosition(element);
            isDragged = false;
            element.CaptureMouse();
            e.Handled = true;
        }

        void Item_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragCommand is null || sender is not FrameworkElement element || !element.IsMouseCaptured || element.DataContext is not TimelineItemViewModel item)
                return;
            var delta = e.GetPosition(element) - dragFrom;
            if (!isDragged)
            {
                if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                    return;
                isDragged = true;
                item.DragStartCommand.Execute(null);
            }
            dragCommand.Execute(new TimelineItemDragEventArgs(dragFrom, delta));
            e.Handled = true;
        }

        void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element && element.IsMouseCaptured)
            {
                element.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        void Item_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (dragCommand is null || sender is not FrameworkElement element || element.DataContext is not TimelineItemViewModel item)
                return;
            var wasMove = dragCommand == item.MoveCommand;
            dragCommand = null;
            if (isDragged)
                item.DragCompleteCommand.Execute(null);
            if (wasMove)
                item.SelectCommand2.Execute(null);
        }
    }
}
