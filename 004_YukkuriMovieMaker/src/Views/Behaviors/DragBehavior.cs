using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Turns a mouse drag on the element into start, delta and complete commands, each given the
    /// point where the drag began and the offset from it, both in the element's coordinates, and
    /// where the element itself stood in its parent when the drag began. The offset is measured in
    /// the parent, so it stays right while the element moves with the drag.
    /// </summary>
    public class DragBehavior : Behavior<FrameworkElement>
    {
        public class DragCommandParameter(Point dragFrom, Point dragFromBase, Vector delta, bool isDragged = false)
        {
            public Point DragFrom { get; } = dragFrom;
            /// <summary>Where the dragged element stood in its parent when the drag began.</summary>
            public Point DragFromBase { get; } = dragFromBase;
            public Vector Delta { get; } = delta;
            /// <summary>
            /// True once the mouse has moved past the system's drag distance since the button went
            /// down, so a plain click is told apart from a drag.
            /// </summary>
            public bool IsDragged { get; } = isDragged;
            /// <summary>
            /// Set by a command to change the element's cursor; null leaves it as it is.
            /// </summary>
            public Cursor? Cursor { get; set; }
            /// <summary>
            /// Set by a command that took the mouse event, so that it goes no further.
            /// </summary>
            public bool Handled { get; set; }
        }

        public ICommand? DragStartCommand
        {
            get => (ICommand?)GetValue(DragStartCommandProperty);
            set => SetValue(DragStartCommandProperty, value);
        }
        public static readonly DependencyProperty DragStartCommandProperty =
            DependencyProperty.Register(nameof(DragStartCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));

        public ICommand? DragDeltaCommand
        {
            get => (ICommand?)GetValue(DragDeltaCommandProperty);
            set => SetValue(DragDeltaCommandProperty, value);
        }
        public static readonly DependencyProperty DragDeltaCommandProperty =
            DependencyProperty.Register(nameof(DragDeltaCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));

        public ICommand? DragCompleteCommand
        {
            get => (ICommand?)GetValue(DragCompleteCommandProperty);
            set => SetValue(DragCompleteCommandProperty, value);
        }
        public static readonly DependencyProperty DragCompleteCommandProperty =
            DependencyProperty.Register(nameof(DragCompleteCommand), typeof(ICommand), typeof(DragBehavior), new PropertyMetadata(null));

        public MouseButton MouseButton
        {
            get => (MouseButton)GetValue(MouseButtonProperty);
            set => SetValue(MouseButtonProperty, value);
        }
        public static readonly DependencyProperty MouseButtonProperty =
            DependencyProperty.Register(nameof(MouseButton), typeof(MouseButton), typeof(DragBehavior), new PropertyMetadata(MouseButton.Left));

        private bool isDragging;
        private bool isDragged;
        private Point dragFrom;
        private Point dragFromBase;
        private Point dragFromInParent;

        IInputElement Reference => AssociatedObject.Parent as IInputElement ?? AssociatedObject;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            AssociatedObject.MouseMove += AssociatedObject_MouseMove;
            AssociatedObject.MouseUp += AssociatedObject_MouseUp;
            AssociatedObject.LostMouseCapture += AssociatedObject_LostMouseCapture;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
            AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
            AssociatedObject.MouseUp -= AssociatedObject_MouseUp;
            AssociatedObject.LostMouseCapture -= AssociatedObject_LostMouseCapture;
            base.OnDetaching();
        }

        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton || isDragging)
                return;
            dragFrom = e.GetPosition(AssociatedObject);
            dragFromBase = AssociatedObject.Parent is UIElement parent ? AssociatedObject.TranslatePoint(new Point(), parent) : new Point();
            dragFromInParent = e.GetPosition(Reference);
            isDragging = true;
            isDragged = false;
            AssociatedObject.CaptureMouse();
            e.Handled = Execute(DragStartCommand, default);
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
                return;
            var delta = e.GetPosition(Reference) - dragFromInParent;
            if (Math.Abs(delta.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(delta.Y) >= SystemParameters.MinimumVerticalDragDistance)
                isDragged = true;
            e.Handled = Execute(DragDeltaCommand, delta);
        }

        private void AssociatedObject_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton || !isDragging)
                return;
            e.Handled = Complete(e.GetPosition(Reference) - dragFromInParent);
        }

        private void AssociatedObject_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (isDragging)
                Complete(e.GetPosition(Reference) - dragFromInParent);
        }

        private bool Complete(Vector delta)
        {
            isDragging = false;
            var handled = Execute(DragCompleteCommand, delta);
            if (AssociatedObject.IsMouseCaptured)
                AssociatedObject.ReleaseMouseCapture();
            return handled;
        }

        private bool Execute(ICommand? command, Vector delta)
        {
            var parameter = new DragCommandParameter(dragFrom, dragFromBase, delta, isDragged);
            if (command?.CanExecute(parameter) is true)
                command.Execute(parameter);
            if (parameter.Cursor is not null)
                AssociatedObject.Cursor = parameter.Cursor;
            return parameter.Handled;
        }
    }
}
