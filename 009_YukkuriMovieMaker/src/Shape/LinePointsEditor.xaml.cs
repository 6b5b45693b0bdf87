/*
 * A WPF editor for a list of line-shape points. Points is bound two-way, and every change to it
 * rebuilds TargetPoints and refreshes the button states. The add, remove, up and down buttons each
 * replace Points with a new immutable list, between BeginEdit and EndEdit. TargetPoints gathers
 * the point at the selected index from every ItemProperty's list, so one index can be edited
 * across several items at once.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Shape
{
    public partial class LinePointsEditor : UserControl, IPropertyEditorControl2
    {
        /// <summary>
        /// Every new Points value, including those the buttons assign, rebuilds TargetPoints and
        /// then re-evaluates which buttons are enabled.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register(nameof(Points), typeof(ImmutableList<LineShapePoint>), typeof(LinePointsEditor), new FrameworkPropertyMetadata(ImmutableList<LineShapePoint>.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, a) =>
            {
                if (s is not LinePointsEditor editor)
                {
                    return;
                }
                editor.UpdateTargetPoints();
                editor.UpdateButtonState();
            }));
        public ImmutableList<LineShapePoint> Points
        {
            get => (ImmutableList<LineShapePoint>)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        public static readonly DependencyProperty TargetPointsProperty =
            DependencyProperty.Register(nameof(TargetPoints), typeof(IEnumerable<LineShapePoint>), typeof(LinePointsEditor), new PropertyMetadata(null));
        public IEnumerable<LineShapePoint> TargetPoints
        {
            get => (IEnumerable<LineShapePoint>)GetValue(TargetPointsProperty);
            set => SetValue(TargetPointsProperty, value);
        }

        /// <summary>
        /// Starts empty rather than null. The setter ignores reassigning the same array reference,
        /// and otherwise rebuilds TargetPoints.
        /// </summary>
        private ItemProperty[] properties = [];
        public ItemProperty[] Properties
        {
            get => properties;
            set
            {
                if (properties == value)
                {
                    return;
                }
                properties = value;
                UpdateTargetPoints();
            }
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public LinePointsEditor()
        {
            InitializeComponent();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // With no selection (-1) the index clamps to 0, so the new point goes after the first
            // point.
            int index = Math.Max(0, listBox.SelectedIndex);
            BeginEdit?.Invoke(this, EventArgs.Empty);
            // The kind of point to add follows the first point, so the list keeps a single point
            // type.
            if (Points.FirstOrDefault() is CubicBezierLineShapePoint)
            {
                AddCubicBezierLineShapePoint(index);
            }
            else
            {
                AddLineShapePoint(index);
            }
            EndEdit?.Invoke(this, EventArgs.Empty);
            // Moves the selection onto the point just inserted.
            listBox.SelectedIndex = index + 1;
            UpdateButtonState();
        }

        private void AddCubicBezierLineShapePoint(int selectedIndex)
        {
            Vector2 point, controlPoint1, controlPoint2;
            double angle, scale1, scale2;
            // Selected last point: the new point extends the curve past the end instead of
            // splitting a segment.
            if (selectedIndex + 1 == Points.Count)
            {
                var prev = new CubicBezierLineShapePointCache((CubicBezierLineShapePoint)Points[^1], 0, 1, 30);
                controlPoint2 = prev.ControlPoint2;
                controlPoint1 = prev.ControlPoint1;
                // The last point's angle, in degrees, becomes a unit direction. For example, an
                // angle of 0 gives (1,0), placing the new point 50 units to the right of
                // ControlPoint2.
                var matrix = Matrix3x2.CreateRotation((float)prev.Angle / 180 * MathF.PI);
                var v = Vector2.Transform(new(1, 0), matrix);
                point = controlPoint2 + v * 50;
                // The new point's angle aims from ControlPoint1 toward it, and both handle scales
                // are a third of its distance from ControlPoint2.
                angle = Math.Atan2(point.Y - controlPoint1.Y, point.X - controlPoint1.X) * 180 / Math.PI;
                scale1 = scale2 = (point - controlPoint2).Length() / 3;
            }
            else
            {
                var prev = Points[selectedIndex];
                var next = Points[selectedIndex + 1];
                var prevPoint = new Vector2((float)prev.X.GetValue(0, 1, 30), (float)prev.Y.GetValue(0, 1, 30));
                var nextPoint = new Vector2((float)next.X.GetValue(0, 1, 30), (float)next.Y.GetValue(0, 1, 30));
                // Otherwise the new point is the midpoint of the selected point and the next one.
                // For example, (0,0) and (100,0) give (50,0), angle 0 and scales 50/3 ≈ 16.67.
                point = (prevPoint + nextPoint) / 2;
                angle = Math.Atan2(nextPoint.Y - point.Y, nextPoint.X - point.X) * 180 / Math.PI;
                scale1 = scale2 = (point - prevPoint).Length() / 3;
            }

            var newPoint = new CubicBezierLineShapePoint(new LineShapePoint(point.X, point.Y), angle, scale1, scale2);
            Points = Points.Insert(selectedIndex + 1, newPoint);
        }

        private void AddLineShapePoint(int selectedIndex)
        {
            LineShapePoint prev;
            LineShapePoint next;
            Vector2 point;
            Vector2 nextPoint;
            // Extending past the end reads the last two points, so the list needs at least two.
            if (selectedIndex + 1 == Points.Count)
            {
                prev = Points[^1];
                next = Points[^2];
                var prevPoint = new Vector2((float)prev.X.GetValue(0, 1, 30), (float)prev.Y.GetValue(0, 1, 30));
                nextPoint = new Vector2((float)next.X.GetValue(0, 1, 30), (float)next.Y.GetValue(0, 1, 30));
                // Continues along the direction from the second-to-last point to the last. For
                // example, (0,0) then (10,0) gives a new point at (60,0).
                var angle = Vector2.Normalize(prevPoint - nextPoint);
                point = prevPoint + angle * 50;
            }
            else
            {
                prev = Points[selectedIndex];
                next = Points[selectedIndex + 1];
                var prevPoint = new Vector2((float)prev.X.GetValue(0, 1, 30), (float)prev.Y.GetValue(0, 1, 30));
                nextPoint = new Vector2((float)next.X.GetValue(0, 1, 30), (float)next.Y.GetValue(0, 1, 30));
                point = (prevPoint + nextPoint) / 2;
            }
            var newPoint = new LineShapePoint(point.X, point.Y);
            Points = Points.Insert(selectedIndex + 1, newPoint);
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            int index = Math.Max(0, listBox.SelectedIndex);
            // At least two points are always kept.
            if (index == -1 || Points.Count <= 2)
            {
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Points = Points.RemoveAt(index);
            EndEdit?.Invoke(this, EventArgs.Empty);

            // Removing the first point sets the selection to -1, and UpdateTargetPoints resets -1
            // to 0 the next time it runs.
            listBox.SelectedIndex = index - 1;
            UpdateButtonState();
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            int index = Math.Max(0, listBox.SelectedIndex);
            if (index is -1 or 0)
            {
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            var point = Points[index];
            // Swaps the selected point with the one before it.
            Points = Points.RemoveAt(index).Insert(index - 1, point);
            EndEdit?.Invoke(this, EventArgs.Empty);

            listBox.SelectedIndex = index - 1;
            UpdateButtonState();
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            int index = Math.Max(0, listBox.SelectedIndex);
            if (index == -1 || index == Points.Count - 1)
            {
                return;
            }
            BeginEdit?.Invoke(this, EventArgs.Empty);
            var point = Points[index];
            // Swaps the selected point with the one after it.
            Points = Points.RemoveAt(index).Insert(index + 1, point);
            EndEdit?.Invoke(this, EventArgs.Empty);

            listBox.SelectedIndex = index + 1;
            UpdateButtonState();
        }

        /// <summary>
        /// Relays the inner editor's edit bracket as this control's own, so callers see one
        /// BeginEdit/EndEdit pair per change.
        /// </summary>
        private void Editor_BeginEdit(object sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void Editor_EndEdit(object sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateTargetPoints();
            UpdateButtonState();
        }

        private void UpdateTargetPoints()
        {
            // Without a selection, this only selects the first row and returns. TargetPoints is
            // built on a later call, once a selection exists.
            if (listBox.SelectedIndex == -1)
            {
                listBox.SelectedIndex = 0;
                return;
            }

            int index = Math.Max(0, listBox.SelectedIndex);

            // TargetPoints starts null, so the first call that gets this far publishes an empty
            // sequence and does not build points.
            if (TargetPoints == null || Properties == null || index == -1)
            {
                TargetPoints = [];
                return;
            }

            var points = new List<LineShapePoint>();
            for (int i = 0; i < Properties.Length; i++)
            {
                // Takes the point at the selected index from each property's list. Lists too short
                // for that index are skipped, so with index 2 and lists of 3 and 2 points the
                // result holds one point.
                var item = properties[i].GetValue<ImmutableList<LineShapePoint>>();
                if (index < item.Count)
                {
                    points.Add(item[index]);
                }
            }
            TargetPoints = new ArrayEnumerable<LineShapePoint>(points.ToArray());
        }

        private void UpdateButtonState()
        {
            int index = Math.Max(0, listBox.SelectedIndex);
            // Removal needs more than two points, to match the minimum that RemoveButton_Click
            // keeps. Up and down are disabled at the first and last positions.
            removeButton.IsEnabled = Points.Count > 2;
            upButton.IsEnabled = index > 0;
            downButton.IsEnabled = index < Points.Count - 1;
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            // Passes the editor context on to the nested point editor.
            pointEditor.SetEditorInfo(info);
        }
    }
}
