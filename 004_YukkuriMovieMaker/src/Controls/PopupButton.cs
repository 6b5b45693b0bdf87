/*
 * A WPF control that opens a popup, lets the user resize it by dragging eight edge and corner
 * grips, and reports the popup's open and close as BeginEdit and EndEdit. OnApplyTemplate detaches
 * handlers from the previous template's parts and attaches them to the new ones. Pressing a grip
 * captures the mouse and records the press point; that grip's move handler compares each new
 * pointer position with it and changes PopupWidth or PopupHeight. When the left or top edge moves,
 * the popup offset shifts by the same amount. Opening hooks the owner window so a click outside
 * the content closes the popup, and closing undoes that hook and resets the offsets.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using YukkuriMovieMaker.Commons;
using static Windows.Win32.PInvoke;

namespace YukkuriMovieMaker.Controls
{
    public class PopupButton : Control ,IPropertyEditorControl
    {
        /// <summary>
        /// Size limits for dragging, in WPF device-independent units; a drag that would reach or
        /// cross a limit is ignored for that axis rather than clamped.
        /// </summary>
        readonly double minWidth = 100;
        readonly double minHeight = 100;
        /// <summary>
        /// Taken once per instance from the primary display's work area when the control is
        /// constructed, so later display changes do not update it.
        /// </summary>
        readonly double maxWidth = SystemParameters.WorkArea.Width;
        readonly double maxHeight = SystemParameters.WorkArea.Height;
        public double PopupWidth
        {
            get { return (double)GetValue(PopupWidthProperty); }
            set { SetValue(PopupWidthProperty, value); }
        }
        public double PopupHeight
        {
            get { return (double)GetValue(PopupHeightProperty); }
            set { SetValue(PopupHeightProperty, value); }
        }
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
        public PopupButtonResizeMode ResizeMode
        {
            get { return (PopupButtonResizeMode)GetValue(ResizeModeProperty); }
            set { SetValue(ResizeModeProperty, value); }
        }
        /// <summary>
        /// Default popup size is 600 by 400; the resize handlers write back to these properties as
        /// the user drags.
        /// </summary>
        public static readonly DependencyProperty PopupWidthProperty =
            DependencyProperty.Register(
                nameof(PopupWidth),
                typeof(double),
                typeof(PopupButton),
                new PropertyMetadata(600.0)
            );

        public static readonly DependencyProperty PopupHeightProperty =
            DependencyProperty.Register(
                nameof(PopupHeight),
                typeof(double),
                typeof(PopupButton),
                new PropertyMetadata(400.0)
            );

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(
                nameof(Content),
                typeof(object),
                typeof(PopupButton),
                new PropertyMetadata(null)
            );

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register(
                nameof(PopupContent),
                typeof(object),
                typeof(PopupButton),
                new PropertyMetadata(null)
            );

        public static readonly DependencyProperty ResizeModeProperty =
            DependencyProperty.Register(
                nameof(ResizeMode),
                typeof(PopupButtonResizeMode),
                typeof(PopupButton),
                new PropertyMetadata(PopupButtonResizeMode.Both)
            );
        /// <summary>
        /// Points the control at its default style keyed by this type, which supplies the template
        /// whose named parts AddEvents looks up.
        /// </summary>
        static PopupButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(PopupButton),
                new FrameworkPropertyMetadata(typeof(PopupButton))
            );
        }
        /// <summary>
        /// Template parts filled by AddEvents; they stay null until a template is applied.
        /// </summary>
        private Popup? popup;
        private Grid? resizeLeft;
        private Grid? resizeTop;
        private Grid? resizeRight;
        private Grid? resizeBottom;
        private Grid? resizeLeftTop;
        private Grid? resizeLeftBottom;
        private Grid? resizeRightTop;
        private Grid? resizeRightBottom;

        /// <summary>
        /// Pointer position inside the pressed grip at mouse-down; every move delta is measured
        /// from it in that grip's own coordinates.
        /// </summary>
        private Point dragStartPoint;
        private Window? owner;
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        /// <summary>
        /// RemoveEvents must run before the fields are overwritten, so handlers on a previous
        /// template's parts are detached while the old references are still held.
        /// </summary>
        public override void OnApplyTemplate()
        {
            RemoveEvents();
            base.OnApplyTemplate();
            AddEvents();
        }

        /// <summary>
        /// Assigns all nine fields first, then hooks nothing if any part is missing or of the wrong
        /// type. In that case RemoveEvents also finds a null and does nothing.
        /// </summary>
        private void AddEvents()
        {
            popup = GetTemplateChild("PART_Popup") as Popup;

            resizeLeft = GetTemplateChild("PART_ResizeLeft") as Grid;
            resizeTop = GetTemplateChild("PART_ResizeTop") as Grid;
            resizeRight = GetTemplateChild("PART_ResizeRight") as Grid;
            resizeBottom = GetTemplateChild("PART_ResizeBottom") as Grid;
            resizeLeftTop = GetTemplateChild("PART_ResizeLeftTop") as Grid;
            resizeLeftBottom = GetTemplateChild("PART_ResizeLeftBottom") as Grid;
            resizeRightTop = GetTemplateChild("PART_ResizeRightTop") as Grid;
            resizeRightBottom = GetTemplateChild("PART_ResizeRightBottom") as Grid;
            if (popup is null ||
                resizeLeft is null ||
                resizeTop is null ||
                resizeRight is null ||
                resizeBottom is null ||
                resizeLeftTop is null ||
                resizeLeftBottom is null ||
                resizeRightTop is null ||
                resizeRightBottom is null)
            {
                return;
            }
            // Starting offset of -10 on both axes; Popup_Closed restores these same values so each
            // opening starts from the same place.
            popup.HorizontalOffset = -10;
            popup.VerticalOffset = -10;

            popup.Opened += Popup_Opened;
            popup.Closed += Popup_Closed;

            // All grips share the press and release handlers; only the move handler differs, and
            // it decides which edges follow the pointer.
            foreach (var c in new[] { resizeLeft, resizeTop, resizeRight, resizeBottom, resizeLeftTop, resizeLeftBottom, resizeRightTop, resizeRightBottom })
            {
                c.PreviewMouseDown += Resize_PreviewMouseDown;
                c.PreviewMouseUp += Resize_PreviewMouseUp;
            }
            resizeLeft.PreviewMouseMove += ResizeLeft_PreviewMouseMove;
            resizeTop.PreviewMouseMove += ResizeTop_PreviewMouseMove;
            resizeRight.PreviewMouseMove += ResizeRight_PreviewMouseMove;
            resizeBottom.PreviewMouseMove += ResizeBottom_PreviewMouseMove;
            resizeLeftTop.PreviewMouseMove += ResizeLeftTop_PreviewMouseMove;
            resizeLeftBottom.PreviewMouseMove += ResizeLeftBottom_PreviewMouseMove;
            resizeRightTop.PreviewMouseMove += ResizeRightTop_PreviewMouseMove;
            resizeRightBottom.PreviewMouseMove += ResizeRightBottom_PreviewMouseMove;
        }
        private void RemoveEvents()
        {
            if (popup is null ||
                resizeLeft is null ||
                resizeTop is null ||
                resizeRight is null ||
                resizeBottom is null ||
                resizeLeftTop is null ||
                resizeLeftBottom is null ||
                resizeRightTop is null ||
                resizeRightBottom is null)
            {
                return;
            }
            popup.Opened -= Popup_Opened;
            popup.Closed -= Popup_Closed;

            foreach (var c in new[] { resizeLeft, resizeTop, resizeRight, resizeBottom, resizeLeftTop, resizeLeftBottom, resizeRightTop, resizeRightBottom })
            {
                c.PreviewMouseDown -= Resize_PreviewMouseDown;
                c.PreviewMouseUp -= Resize_PreviewMouseUp;
            }
            resizeLeft.PreviewMouseMove -= ResizeLeft_PreviewMouseMove;
            resizeTop.PreviewMouseMove -= ResizeTop_PreviewMouseMove;
            resizeRight.PreviewMouseMove -= ResizeRight_PreviewMouseMove;
            resizeBottom.PreviewMouseMove -= ResizeBottom_PreviewMouseMove;
            resizeLeftTop.PreviewMouseMove -= ResizeLeftTop_PreviewMouseMove;
            resizeLeftBottom.PreviewMouseMove -= ResizeLeftBottom_PreviewMouseMove;
            resizeRightTop.PreviewMouseMove -= ResizeRightTop_PreviewMouseMove;
            resizeRightBottom.PreviewMouseMove -= ResizeRightBottom_PreviewMouseMove;
        }

        /// <summary>
        /// Dragging the left edge right gives a positive deltaX, which shrinks the width and moves
        /// the popup right by the same amount. Example: width 600, press at x=5, move to x=-15
        /// gives deltaX=-20, width 620, and HorizontalOffset going from -10 to -30.
        /// </summary>
        private void ResizeLeft_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;

            // Both bounds are strict, so a width of exactly 100 or exactly the work-area width is
            // never reached by dragging.
            if (minWidth < PopupWidth - deltaX && PopupWidth - deltaX < maxWidth)
            {
                PopupWidth -= deltaX;
                popup.HorizontalOffset += deltaX;
            }
        }
        /// <summary>
        /// Vertical counterpart of the left edge: height shrinks by deltaY and VerticalOffset grows
        /// by deltaY.
        /// </summary>
        private void ResizeTop_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaY = currentPosition.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight - deltaY && PopupHeight - deltaY < maxHeight)
            {
                PopupHeight -= deltaY;
                popup.VerticalOffset += deltaY;
            }
        }
        /// <summary>
        /// Right edge changes only the width; the popup offset stays as it is, which is why this
        /// handler does not need the popup reference.
        /// </summary>
        private void ResizeRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;

            if (minWidth < PopupWidth + deltaX && PopupWidth + deltaX < maxWidth)
            {
                PopupWidth += deltaX;
            }
        }
        /// <summary>
        /// Bottom edge changes only the height and leaves the offset alone.
        /// </summary>
        private void ResizeBottom_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaY = currentPosition.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight + deltaY && PopupHeight + deltaY < maxHeight)
            {
                PopupHeight += deltaY;
            }
        }
        /// <summary>
        /// Each axis is checked on its own, so one axis can stop at its limit while the other keeps
        /// resizing.
        /// </summary>
        private void ResizeLeftTop_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;
            var deltaY = currentPosition.Y - dragStartPoint.Y;

            if (minWidth < PopupWidth - deltaX && PopupWidth - deltaX < maxWidth)
            {
                PopupWidth -= deltaX;
                popup.HorizontalOffset += deltaX;
            }
            if (minHeight < PopupHeight - deltaY && PopupHeight - deltaY < maxHeight)
            {
                PopupHeight -= deltaY;
                popup.VerticalOffset += deltaY;
            }

        }
        /// <summary>
        /// Horizontal part behaves like the left edge and vertical part like the bottom edge.
        /// </summary>
        private void ResizeLeftBottom_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;
            var deltaY = currentPosition.Y - dragStartPoint.Y;

            if (minWidth < PopupWidth - deltaX && PopupWidth - deltaX < maxWidth)
            {
                PopupWidth -= deltaX;
                popup.HorizontalOffset += deltaX;
            }
            if (minHeight < PopupHeight + deltaY && PopupHeight + deltaY < maxHeight)
            {
                PopupHeight += deltaY;
            }

        }
        /// <summary>
        /// Horizontal part behaves like the right edge and vertical part like the top edge, which
        /// is the only axis here that touches the offset.
        /// </summary>
        private void ResizeRightTop_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;
            var deltaY = currentPosition.Y - dragStartPoint.Y;

            if (minWidth < PopupWidth + deltaX && PopupWidth + deltaX < maxWidth)
            {
                PopupWidth += deltaX;
            }

            if (minHeight < PopupHeight - deltaY && PopupHeight - deltaY < maxHeight)
            {
                PopupHeight -= deltaY;
                popup.VerticalOffset += deltaY;
            }
        }
        /// <summary>
        /// Grows or shrinks both dimensions with no offset change; like the right and bottom
        /// handlers, it does not need the popup reference.
        /// </summary>
        private void ResizeRightBottom_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is not Grid grid || !grid.IsMouseCaptured)
            {
                return;
            }
            var currentPosition = e.GetPosition(grid);
            var deltaX = currentPosition.X - dragStartPoint.X;
            var deltaY = currentPosition.Y - dragStartPoint.Y;

            if (minWidth < PopupWidth + deltaX && PopupWidth + deltaX < maxWidth)
            {
                PopupWidth += deltaX;
            }
            if (minHeight < PopupHeight + deltaY && PopupHeight + deltaY < maxHeight)
            {
                PopupHeight += deltaY;
            }

        }
        /// <summary>
        /// Capturing keeps move and release events going to this grip even after the pointer leaves
        /// it. The move handlers check IsMouseCaptured, so hovering without a press resizes
        /// nothing.
        /// </summary>
        private void Resize_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not Grid grid)
            {
                return;
            }
            grid.CaptureMouse();
            dragStartPoint = e.GetPosition(grid);
        }
        /// <summary>
        /// Ends the drag; later moves over the grip fail the capture check and are ignored.
        /// </summary>
        private void Resize_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is not Grid grid)
            {
                return;
            }
            grid.ReleaseMouseCapture();
        }
        /// <summary>
        /// The owner window is looked up on every opening and kept so Popup_Closed can detach from
        /// that same window.
        /// </summary>
        private void Popup_Opened(object? sender, EventArgs e)
        {
            owner = Window.GetWindow(this);
            if (owner is not null)
            {
                owner.PreviewMouseDown += Owner_PreviewMouseDown;
            }
            if (sender is Popup popup && popup.Child != null)
            {
                // The popup's content sits in its own HwndSource window; calling the Win32
                // SetFocus on that handle moves keyboard focus into the popup.
                var source = PresentationSource.FromVisual(popup.Child) as HwndSource;
                if (source is not null)
                {
                    SetFocus(new global::Windows.Win32.Foundation.HWND(source.Handle));
                }
            }

            // isEditing is set before BeginEdit is raised, and Popup_Closed checks it, so EndEdit
            // follows only after a BeginEdit.
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }
        private void Popup_Closed(object? sender, EventArgs e)
        {
            // Owner_PreviewMouseDown both closes the popup and calls this method directly, so this
            // can run twice for one closing; the flag makes the second call return early.
            if (!isEditing)
            {
                return;
            }
            // EndEdit fires while isEditing is still true; the flag is cleared only afterwards.
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;
            if (sender is Popup p)
            {
                p.HorizontalOffset = -10;
                p.VerticalOffset = -10;
            }
            if (owner is not null)
            {
                owner.PreviewMouseDown -= Owner_PreviewMouseDown;
            }
            owner = null;
        }
        /// <summary>
        /// Handled in the preview phase on the owner window, so any press anywhere in that window
        /// is seen before its target handles it. Presses that are not over the popup's content
        /// close the popup.
        /// </summary>
        private void Owner_PreviewMouseDown(object? sender, MouseButtonEventArgs e)
        {
            if (!popup!.Child.IsMouseOver)
            {
                popup!.IsOpen = false;
                Popup_Closed(popup, EventArgs.Empty);
            }
        }
        /// <summary>
        /// True from Popup_Opened until the first Popup_Closed that gets past its guard.
        /// </summary>
        private bool isEditing;
    }
}
