using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// View model for one control point (1 or 2) of a curve point. The control point is stored as
    /// an offset from its curve point in normalised space; Position is in canvas pixels, Y flipped.
    /// </summary>
    internal class BezierAnimationControlPointEditorViewModel : Bindable, IPropertyEditorControl, IDisposable
    {
        private readonly BezierAnimation bezier;
        private readonly BezierAnimationPoint point;
        private readonly int index;
        private Size canvasSize;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public Size CanvasSize
        {
            get => canvasSize;
            set
            {
                if (Set(ref canvasSize, value))
                {
                    OnPropertyChanged(nameof(Position));
                    OnPropertyChanged(nameof(BasePosition));
                }
            }
        }
        public IEditorInfo? EditorInfo { get; set; }

        System.Numerics.Vector2 Offset => index == 1 ? point.ControlPoint1 : point.ControlPoint2;

        /// <summary>The curve point this control point hangs on, in canvas pixels.</summary>
        public Point BasePosition => new(point.Point.X * canvasSize.Width, canvasSize.Height - point.Point.Y * canvasSize.Height);
        public Point Position => new((point.Point.X + Offset.X) * canvasSize.Width, canvasSize.Height - (point.Point.Y + Offset.Y) * canvasSize.Height);

        /// <summary>The first point has no control point 1 and the last point no control point 2.</summary>
        public bool IsVisible
        {
            get
            {
                var i = bezier.Points.IndexOf(point);
                return index == 1 ? i > 0 : i < bezier.Points.Count - 1;
            }
        }

        public ICommand BeginDragCommand { get; }
        public ICommand DragCommand { get; }
        public ICommand EndDragCommand { get; }

        public BezierAnimationControlPointEditorViewModel(BezierAnimation bezier, BezierAnimationPoint point, int index)
        {
            this.bezier = bezier;
            this.point = point;
            this.index = index;
            BeginDragCommand = new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
            DragCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not Views.Behaviors.DragBehavior.DragCommandParameter p)
                    return;
                var canvasPosition = p.DragFromBase + p.Delta;
                var offset = new System.Numerics.Vector2(
                    (float)(canvasPosition.X / canvasSize.Width) - point.Point.X,
                    1 - (float)(canvasPosition.Y / canvasSize.Height) - point.Point.Y);
                if (index == 1)
                    point.ControlPoint1 = offset;
                else
                    point.ControlPoint2 = offset;
            });
            EndDragCommand = new ActionCommand(_ => true, _ => EndEdit?.Invoke(this, EventArgs.Empty));
            point.PropertyChanged += Point_PropertyChanged;
        }

        private void Point_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Position));
            OnPropertyChanged(nameof(BasePosition));
        }

        public void Dispose()
        {
            point.PropertyChanged -= Point_PropertyChanged;
        }

        /// <summary>Re-reads the line from the curve point to this control point.</summary>
        public void UpdateQuadraticLine()
        {
            OnPropertyChanged(nameof(IsVisible));
            OnPropertyChanged(nameof(Position));
            OnPropertyChanged(nameof(BasePosition));
        }
    }
}
