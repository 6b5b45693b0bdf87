/*
 * Binds a MotionTrackingRect to a WPF canvas view. The rect keeps its origin at the canvas centre,
 * while Left and Top add half the canvas so the view can place it from a top-left origin. Zoom and
 * BorderWidth follow the displayed size, so the outline keeps a constant on-screen thickness. Drag
 * and mouse-wheel commands write new edges straight into the rect, and the rect's change
 * notifications are forwarded under this class's own property names until Dispose detaches the
 * handler.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Holds no copy of the rectangle: every getter reads the shared MotionTrackingRect, and every
    /// command mutates it directly.
    /// </summary>
    internal class MotionTrackingRectViewModel : Bindable, IDisposable
    {
        MotionTrackingRect rect;
        /// <summary>
        /// Canvas size, used to convert between centre-origin and top-left coordinates and to
        /// compute Zoom.
        /// </summary>
        int canvasWidth;
        int canvasHeight;

        /// <summary>
        /// Size at which the canvas is drawn on screen; the setters also notify Zoom and
        /// BorderWidth because both are derived from it.
        /// </summary>
        double actualWidth;
        double actualHeight;

        public double ActualWidth
        {
            get => actualWidth;
            set => this.Set(ref actualWidth, value, nameof(ActualWidth), nameof(Zoom), nameof(BorderWidth));
        }

        public double ActualHeight
        {
            get => actualHeight;
            set => this.Set(ref actualHeight, value, nameof(ActualHeight), nameof(Zoom), nameof(BorderWidth));
        }

        /// <summary>
        /// The smaller axis ratio makes the whole canvas fit: a 960x540 display of a 1920x1080
        /// canvas gives 0.5.
        /// </summary>
        public double Zoom => Math.Min(ActualWidth / canvasWidth, ActualHeight / canvasHeight);
        /// <summary>
        /// Converts a fixed 6 screen units into canvas units; at Zoom 0.5 the border is 12 canvas
        /// units wide, which shows as 6 on screen.
        /// </summary>
        public double BorderWidth => 6.0 / Zoom;

        /// <summary>
        /// Adds half the canvas to move from a centre origin to a top-left origin, using integer
        /// division for the half; with a 1920-wide canvas, rect.Left -100 gives 860.
        /// </summary>
        public double Left => rect.Left + canvasWidth / 2;
        public double Top => rect.Top + canvasHeight / 2;
        /// <summary>
        /// Clamped to at least 1, so the view never receives a zero or negative size.
        /// </summary>
        public double Width => Math.Max(1, rect.Width);
        public double Height => Math.Max(1, rect.Height);

        public bool IsTracking => rect.IsTracking;

        public ICommand DragMoveCommand { get; }
        public ICommand DragStartResizeRectCommand { get; }
        public ICommand DragDeltaResizeRectCommand { get; }
        public ICommand WheelResizeRectCommand { get; }
        public ICommand DragLeftResizeRectCommand { get; }
        public ICommand DragRightResizeRectCommand { get; }
        public ICommand DragTopResizeRectCommand { get; }
        public ICommand DragBottomResizeRectCommand { get; }
        public ICommand DragLeftTopResizeRectCommand { get; }
        public ICommand DragRightTopResizeRectCommand { get; }
        public ICommand DragLeftBottomResizeRectCommand { get; }
        public ICommand DragRightBottomResizeRectCommand { get; }

        public MotionTrackingRectViewModel(MotionTrackingRect rect, int canvasWidth, int canvasHeight, double actualWidth, double actualHeight)
        {
            this.rect = rect;
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            this.ActualWidth = actualWidth;
            this.ActualHeight = actualHeight;
            rect.PropertyChanged += Rect_PropertyChanged;
            // Moves all four edges by the same unscaled delta, so the size is kept.
            DragMoveCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter delta)
                    {
                        return;
                    }

                    rect.Left += delta.Delta.X;
                    rect.Top += delta.Delta.Y;
                    rect.Right += delta.Delta.X;
                    rect.Bottom += delta.Delta.Y;
                });

            // Starts a new selection as a 1x1 rect at the press point; DragFrom uses top-left
            // canvas coordinates, so on a 1920x1080 canvas a press at (960,540) gives Left 0, Top
            // 0, Right 1, Bottom 1.
            DragStartResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var left = d.DragFrom.X - canvasWidth / 2d;
                    var top = d.DragFrom.Y - canvasHeight / 2d;
                    rect.Left = left;
                    rect.Top = top;
                    rect.Right = left + 1;
                    rect.Bottom = top + 1;
                });
            // Rebuilds the rect from the press point and DragFrom + Delta on each step, taking min
            // and max per axis so that dragging up or left still gives a positive size: from
            // (100,100) with delta (-40,20) on a 1920-wide canvas, Left is -900 and Right -860.
            DragDeltaResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var to = d.DragFrom + d.Delta;
                    rect.Left = Math.Min(d.DragFrom.X, to.X) - canvasWidth / 2d;
                    rect.Top = Math.Min(d.DragFrom.Y, to.Y) - canvasHeight / 2d;
                    rect.Right = Math.Max(d.DragFrom.X, to.X) - canvasWidth / 2d;
                    rect.Bottom = Math.Max(d.DragFrom.Y, to.Y) - canvasHeight / 2d;
                });
            WheelResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not MouseWheelEventArgs e)
                    {
                        return;
                    }
                    // Integer division turns one 120 wheel notch into a step of 1, so each notch
                    // scales by 10% (1.1 up, 0.9 down); a delta smaller than 120 gives 0 and a
                    // zoom of 1, leaving the rect unchanged.
                    var d = e.Delta / 120;
                    var zoom = 1 + d * 0.1;
                    // Scaling about the centre keeps the rect in place: a 100x50 rect centred at
                    // (0,0) becomes 110x55 after one notch up.
                    var center = new Point((rect.Left + rect.Width / 2), (rect.Top + rect.Height / 2));
                    var width = rect.Width * zoom;
                    var height = rect.Height * zoom;
                    // Drops any step that would make either side smaller than 1, including the
                    // zoom of 0 or below that ten or more notches down at once would produce.
                    if (width < 1 || height < 1)
                        return;
                    rect.Left = center.X - width / 2;
                    rect.Top = center.Y - height / 2;
                    rect.Right = center.X + width / 2;
                    rect.Bottom = center.Y + height / 2;
                });
            DragLeftResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta.X;
                    var left = rect.Left + delta;
                    var right = rect.Right;

                    // Drops any move that would leave the width at 1 or less: with Left -50 and
                    // Right 50, a delta of 99 would give Left 49 and is ignored, while 98 gives a
                    // width of 2 and is kept.
                    if (right - 1 <= left) return;

                    // After the guard above, left is already below right, so Min and Max keep each
                    // value on its own edge.
                    rect.Left = Math.Min(left, right);
                    rect.Right = Math.Max(left, right);
                });
            DragRightResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta.X;
                    var left = rect.Left;
                    var right = rect.Right + delta;

                    // Same rule seen from the right: the new right edge must stay more than 1 past
                    // Left.
                    if (right <= left + 1) return;

                    rect.Left = Math.Min(left, right);
                    rect.Right = Math.Max(left, right);
                }
            );
            DragTopResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta.Y;
                    var top = rect.Top + delta;
                    var bottom = rect.Bottom;

                    // Vertical form of the left-edge rule: Top must stay more than 1 above Bottom,
                    // or the step is dropped.
                    if (bottom - 1 <= top) return;

                    rect.Top = Math.Min(top, bottom);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );
            DragBottomResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }

                    var delta = d.Delta.Y;
                    var top = rect.Top;
                    var bottom = rect.Bottom + delta;

                    // Bottom must stay more than 1 below Top; otherwise the step is dropped.
                    if (bottom <= top + 1) return;

                    rect.Top = Math.Min(top, bottom);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );
            DragLeftTopResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta;
                    var left = rect.Left + delta.X;
                    var top = rect.Top + delta.Y;
                    var right = rect.Right;
                    var bottom = rect.Bottom;

                    // Corner drags check both axes and drop the whole step if either check fails,
                    // so a corner never moves along just one axis.
                    if (right - 1 <= left) return;
                    if (bottom - 1 <= top) return;

                    rect.Left = Math.Min(left, right);
                    rect.Top = Math.Min(top, bottom);
                    rect.Right = Math.Max(left, right);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );
            DragRightTopResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta;
                    var left = rect.Left;
                    var top = rect.Top + delta.Y;
                    var right = rect.Right + delta.X;
                    var bottom = rect.Bottom;

                    if (right <= left + 1) return;
                    if (bottom - 1 <= top) return;

                    rect.Left = Math.Min(left, right);
                    rect.Top = Math.Min(top, bottom);
                    rect.Right = Math.Max(left, right);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );
            DragLeftBottomResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta;
                    var left = rect.Left + delta.X;
                    var top = rect.Top;
                    var right = rect.Right;
                    var bottom = rect.Bottom + delta.Y;
                    if (right - 1 <= left) return;
                    if (bottom <= top + 1) return;

                    rect.Left = Math.Min(left, right);
                    rect.Top = Math.Min(top, bottom);
                    rect.Right = Math.Max(left, right);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );

            DragRightBottomResizeRectCommand = new ActionCommand(
                _ => true,
                p =>
                {
                    if (p is not DragBehavior.DragCommandParameter d)
                    {
                        return;
                    }
                    var delta = d.Delta;
                    var left = rect.Left;
                    var top = rect.Top;
                    var right = rect.Right + delta.X;
                    var bottom = rect.Bottom + delta.Y;

                    if (right <= left + 1) return;
                    if (bottom <= top + 1) return;

                    // Only the dragged edges change; Min and Max write Left and Top back with
                    // their old values.
                    rect.Left = Math.Min(left, right);
                    rect.Top = Math.Min(top, bottom);
                    rect.Right = Math.Max(left, right);
                    rect.Bottom = Math.Max(top, bottom);
                }
            );
        }

        /// <summary>
        /// Forwards rect notifications under this class's names so that bindings to Left, Top,
        /// Width, Height and IsTracking refresh; a change reported under any other name, such as
        /// Right or Bottom, raises nothing here.
        /// </summary>
        private void Rect_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(rect.Left))
            {
                OnPropertyChanged(nameof(Left));
            }
            if (e.PropertyName == nameof(rect.Top))
            {
                OnPropertyChanged(nameof(Top));
            }
            if (e.PropertyName == nameof(rect.Width))
            {
                OnPropertyChanged(nameof(Width));
            }
            if (e.PropertyName == nameof(rect.Height))
            {
                OnPropertyChanged(nameof(Height));
            }
            if (e.PropertyName == nameof(rect.IsTracking))
            {
                OnPropertyChanged(nameof(IsTracking));
            }
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Detaching the handler means the rect's event no longer references this view model; it
        /// runs once, and only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    rect.PropertyChanged -= Rect_PropertyChanged;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
