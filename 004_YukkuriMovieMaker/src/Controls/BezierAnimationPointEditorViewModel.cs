/*
 * Backs the editor for one vertex of a BezierAnimation curve, mapping the point's normalized 0–1
 * coordinates onto a canvas of CanvasSize pixels with Y pointing up. DragCommand turns canvas
 * positions back into normalized values, snapping to the canvas edges, the middle and keyframe
 * times, and keeps the vertex between its neighbours. It owns two control-point view models,
 * pushes canvas size and editor info down to them, and forwards their BeginEdit/EndEdit, so a
 * listener gets one pair of events per edit from any of the three. Changes on the curve or the
 * point come back as PropertyChanged for IsQuadratic and Position, and Dispose detaches every
 * subscription.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class BezierAnimationPointEditorViewModel : Bindable,IDisposable, IPropertyEditorControl
    {
        private readonly BezierAnimation bezier;
        private IEditorInfo? editorInfo;
        private Size canvasSize;


        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public System.Windows.Size CanvasSize
        {
            get => canvasSize;
            set
            {
                // Only a real size change recomputes Position and pushes the new size to both
                // control points, so all three editors stay on the same scale.
                if (Set(ref canvasSize, value))
                {
                    OnPropertyChanged(nameof(Position));
                    ControlPoint1.CanvasSize = value;
                    ControlPoint2.CanvasSize = value;
                }
            }
        }
        public BezierAnimationPoint Point { get; }
        /// <summary>
        /// Converts the normalized point to canvas pixels, flipping Y because canvas Y grows
        /// downward: point (0.25, 0.75) on a 200×100 canvas gives (50, 25).
        /// </summary>
        public Point Position => new(Point.Point.X * canvasSize.Width, CanvasSize.Height - Point.Point.Y * canvasSize.Height);

        /// <summary>
        /// ドラッグ開始時のコマンドの関数
        /// </summary>
        public ICommand BeginDragCommand { get; }
        /// <summary>
        /// ドラッグ中のコマンドの関数
        /// </summary>
        public ICommand DragCommand { get; }
        /// <summary>
        /// ドラッグ終了時のコマンドの関数
        /// </summary>
        public ICommand EndDragCommand { get; }
        /// <summary>
        /// 頂点削除時のコマンドの関数
        /// </summary>

        public ICommand DeletePointCommand { get; }
        public bool IsDeletable { get; }

        public BezierAnimationControlPointEditorViewModel ControlPoint1 { get; }
        public BezierAnimationControlPointEditorViewModel ControlPoint2 { get; }

        public bool IsQuadratic => bezier.IsQuadratic;
        /// <summary>
        /// The same value is handed to both control points, so all three editors share one timeline
        /// context.
        /// </summary>
        public IEditorInfo? EditorInfo
        {
            get => editorInfo;
            set
            {
                editorInfo = value;
                ControlPoint1.EditorInfo = value;
                ControlPoint2.EditorInfo = value;
            }
        }
        public BezierAnimationPointEditorViewModel(BezierAnimation bezier, BezierAnimationPoint point)
        {
            this.bezier = bezier;
            this.Point = point;
            // BeginDrag and EndDrag only raise BeginEdit/EndEdit; the point itself is moved by
            // DragCommand between them.
            this.BeginDragCommand = new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
            this.DragCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not Views.Behaviors.DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                // Target position in canvas pixels: the drag's base position plus its delta.
                var canvasPosition = p.DragFromBase + p.Delta;
                //スナップをかける
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    //全体
                    var xCandidates = new[] { 0, CanvasSize.Width / 2, CanvasSize.Width }.Concat(
                        EditorInfo?.KeyFrames?.Frames
                        .Concat([EditorInfo.ItemPosition.Frame])
                        .Select(x => EditorInfo.VideoInfo.GetTimeFrom(x).TotalSeconds / EditorInfo.ItemDuration.Time.TotalSeconds * CanvasSize.Width) ?? []);
                    // The X candidates above are the canvas edges and middle plus each keyframe
                    // and the item's current frame, placed by their time as a share of the item
                    // duration; with no EditorInfo only the three fixed ones remain. Y has only
                    // the edges and middle.
                    var yCandidates = new[] { 0, CanvasSize.Height / 2, CanvasSize.Height };
                    // The nearest candidate on each axis is applied only if it lies closer than
                    // SnapTargetPixelDistance, and holding any modifier key skips snapping. E.g.
                    // width 200 and X at 97: 100 is nearest and 3 pixels away, so X becomes 100
                    // when the setting is above 3.
                    var xSnap = xCandidates.OrderBy(s => Math.Abs(s - canvasPosition.X)).First();
                    var ySnap = yCandidates.OrderBy(s => Math.Abs(s - canvasPosition.Y)).First();
                    if (Math.Abs(xSnap - canvasPosition.X) < Settings.YMMSettings.Default.SnapTargetPixelDistance)
                    {
                        canvasPosition.X = xSnap;
                    }
                    if (Math.Abs(ySnap - canvasPosition.Y) < Settings.YMMSettings.Default.SnapTargetPixelDistance)
                    {
                        canvasPosition.Y = ySnap;
                    }
                }

                // Back to 0–1 space, undoing the Y flip done by Position.
                var normalized = new System.Numerics.Vector2((float)canvasPosition.X / (float)canvasSize.Width, 1 - (float)canvasPosition.Y / (float)canvasSize.Height);
                var currentIndex = this.bezier.Points.IndexOf(this.Point);
                // The first and last vertices are pinned to X = 0 and X = 1 and keep Y within 0–1;
                // inner vertices may leave that Y range.
                if (currentIndex == 0)
                {
                    normalized.X = 0;
                    normalized.Y = System.Math.Clamp(normalized.Y, 0, 1);
                }
                if (currentIndex == bezier.Points.Count - 1)
                {
                    normalized.X = 1;
                    normalized.Y = System.Math.Clamp(normalized.Y, 0, 1);
                }
                // Each vertex's X is clamped between its neighbours' X so the points stay in time
                // order; neighbours at 0.3 and 0.6 turn a dragged 0.7 into 0.6.
                if (currentIndex > 0)
                {
                    normalized = new(Math.Max(bezier.Points[currentIndex - 1].Point.X, normalized.X), normalized.Y);
                }
                if (currentIndex < bezier.Points.Count - 1)
                {
                    normalized = new(Math.Min(bezier.Points[currentIndex + 1].Point.X, normalized.X), normalized.Y);
                }
                // Position is not raised here; it follows from Point_PropertyChanged once the
                // point reports the change.
                this.Point.Point = normalized;
            });
            this.EndDragCommand = new ActionCommand(_ => true, _ => EndEdit?.Invoke(this, EventArgs.Empty));

            var index = bezier.Points.IndexOf(point);
            // Worked out once from the point's index at construction: the end vertices are never
            // deletable, and the value is not refreshed if the list changes later.
            this.IsDeletable = index != 0 && index != bezier.Points.Count - 1;
            // Removal sits inside BeginEdit/EndEdit so listeners treat it as one edit; the list
            // returned by Remove is assigned back to Points.
            this.DeletePointCommand = new ActionCommand(_ => this.IsDeletable, _ =>
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);
                bezier.Points = bezier.Points.Remove(point);
                EndEdit?.Invoke(this, EventArgs.Empty);
            });

            // Both control-point view models get the same curve and point and differ only in the
            // index 1 or 2.
            this.ControlPoint1 = new BezierAnimationControlPointEditorViewModel(this.bezier, this.Point, 1);
            this.ControlPoint2 = new BezierAnimationControlPointEditorViewModel(this.bezier, this.Point, 2);

            this.bezier.PropertyChanged += this.Bezier_PropertyChanged;
            this.Point.PropertyChanged += this.Point_PropertyChanged;
            this.ControlPoint1.BeginEdit += this.ControlPoint_BeginEdit;
            this.ControlPoint1.EndEdit += this.ControlPoint_EndEdit;
            this.ControlPoint2.BeginEdit += this.ControlPoint_BeginEdit;
            this.ControlPoint2.EndEdit += this.ControlPoint_EndEdit;
        }

        private void Bezier_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.bezier.IsQuadratic):
                    OnPropertyChanged(nameof(IsQuadratic));
                    break;
            }
        }

        /// <summary>
        /// Delegates to both control points and holds no logic of its own.
        /// </summary>
        public void UpdateQuadraticLine()
        {
            ControlPoint1.UpdateQuadraticLine();
            ControlPoint2.UpdateQuadraticLine();
        }
        private void Point_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.Point.Point):
                    OnPropertyChanged(nameof(Position));
                    break;
            }
        }
        /// <summary>
        /// The control point stays the sender, so a listener can tell which editor started or ended
        /// the edit.
        /// </summary>
        private void ControlPoint_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(sender, e);
        }
        private void ControlPoint_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }
        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Unhooks every handler added in the constructor and disposes both control points;
        /// disposedValue makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.bezier.PropertyChanged -= this.Bezier_PropertyChanged;
                    this.Point.PropertyChanged -= this.Point_PropertyChanged;
                    this.ControlPoint1.BeginEdit -= this.ControlPoint_BeginEdit;
                    this.ControlPoint1.EndEdit -= this.ControlPoint_EndEdit;
                    this.ControlPoint2.BeginEdit -= this.ControlPoint_BeginEdit;
                    this.ControlPoint2.EndEdit -= this.ControlPoint_EndEdit;

                    this.ControlPoint1.Dispose();
                    this.ControlPoint2.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
