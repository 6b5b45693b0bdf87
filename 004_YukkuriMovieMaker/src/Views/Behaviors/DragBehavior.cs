using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Turns a left-button drag on the element into three commands: begin, each move, end.
    /// Positions are relative to the element's parent (or the element itself when it has none).
    /// </summary>
    public class DragBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty BeginDragCommandProperty =
            DependencyProperty.Register(nameof(BeginDragCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));
        public ICommand? BeginDragCommand { get => (ICommand?)GetValue(BeginDragCommandProperty); set => SetValue(BeginDragCommandProperty, value); }

        public static readonly DependencyProperty DragCommandProperty =
            DependencyProperty.Register(nameof(DragCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));
        public ICommand? DragCommand { get => (ICommand?)GetValue(DragCommandProperty); set => SetValue(DragCommandProperty, value); }

        public static readonly DependencyProperty EndDragCommandProperty =
            DependencyProperty.Register(nameof(EndDragCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));
        public ICommand? EndDragCommand { get => (ICommand?)GetValue(EndDragCommandProperty); set => SetValue(EndDragCommandProperty, value); }

        Point dragFrom;
        Point dragFromBase;
        bool isDragging;

        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
            AssociatedObject.MouseMove += OnMouseMove;
            AssociatedObject.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.MouseMove -= OnMouseMove;
            AssociatedObject.MouseLeftButtonUp -= OnMouseLeftButtonUp;
        }

        IInputElement Reference => AssociatedObject.Parent as IInputElement ?? AssociatedObject;

        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragFrom = e.GetPosition(Reference);
            // The base is the element's own origin in the reference, so base + delta is where the element goes.
            dragFromBase = AssociatedObject.TranslatePoint(new Point(), (UIElement)Reference);
            isDragging = AssociatedObject.CaptureMouse();
            if (!isDragging) return;
            Execute(BeginDragCommand, new DragCommandParameter(dragFrom, dragFromBase, new Vector()));
            e.Handled = true;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging) return;
            Execute(DragCommand, new DragCommandParameter(dragFrom, dragFromBase, e.GetPosition(Reference) - dragFrom));
        }

        void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!isDragging) return;
            isDragging = false;
            AssociatedObject.ReleaseMouseCapture();
            Execute(EndDragCommand, new DragCommandParameter(dragFrom, dragFromBase, e.GetPosition(Reference) - dragFrom));
            e.Handled = true;
        }

        static void Execute(ICommand? command, DragCommandParameter parameter)
        {
            if (command?.CanExecute(parameter) == true)
                command.Execute(parameter);
        }

        public class DragCommandParameter(Point dragFrom, Point dragFromBase, Vector delta)
        {
            /// <summary>Where the mouse went down.</summary>
            public Point DragFrom { get; } = dragFrom;
            /// <summary>Where the dragged element stood when the drag began.</summary>
            public Point DragFromBase { get; } = dragFromBase;
            /// <summary>How far the mouse has moved since the drag began.</summary>
            public Vector Delta { get; } = delta;
        }
    }
}
