/*
 * Runs a templated control that shows Content and a popup holding PopupContent, which the user
 * resizes by dragging eight edge and corner grids taken from the control template. When the
 * template is applied, the control finds the popup and the grids by part name and attaches mouse
 * handlers. Pressing a grid captures the mouse and records a start point. Each move while the grid
 * is captured compares the pointer with that point, then grows or shrinks PopupWidth and
 * PopupHeight within fixed limits, shifting the popup offset when the left or top edge moves.
 * Opening the popup raises BeginEdit and starts watching presses on the owning window; closing
 * raises EndEdit, stops watching and restores the starting offsets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// Acts as a property editor through BeginEdit and EndEdit, which bracket the time the popup is
/// open.
/// </summary>
public class PopupButton : Control, IPropertyEditorControl
{
    /// <summary>
    /// The popup starts at 600 by 400 unless a style or binding sets another size; the resize
    /// handlers change these values directly.
    /// </summary>
    public static readonly DependencyProperty PopupWidthProperty =
        DependencyProperty.Register(nameof(PopupWidth), typeof(double), typeof(PopupButton), new PropertyMetadata(600d));

    public static readonly DependencyProperty PopupHeightProperty =
        DependencyProperty.Register(nameof(PopupHeight), typeof(double), typeof(PopupButton), new PropertyMetadata(400d));

    public static readonly DependencyProperty ContentProperty =
        DependencyProperty.Register(nameof(Content), typeof(object), typeof(PopupButton), new PropertyMetadata(null));

    public static readonly DependencyProperty PopupContentProperty =
        DependencyProperty.Register(nameof(PopupContent), typeof(object), typeof(PopupButton), new PropertyMetadata(null));

    public static readonly DependencyProperty ResizeModeProperty =
    DependencyProperty.Register(nameof(ResizeMode), typeof(PopupButtonResizeMode), typeof(PopupButton), new PropertyMetadata(PopupButtonResizeMode.Both));

    /// <summary>
    /// These fields are filled from the template in AddEvents and stay null until a template with
    /// every part has been applied.
    /// </summary>
    private Popup popup = null!;
    private Grid resizeLeft = null!;
    private Grid resizeTop = null!;
    private Grid resizeRight = null!;
    private Grid resizeBottom = null!;
    private Grid resizeLeftTop = null!;
    private Grid resizeLeftBottom = null!;
    private Grid resizeRightTop = null!;
    private Grid resizeRightBottom = null!;
    /// <summary>
    /// Resizing keeps each dimension strictly between these bounds; the upper bounds are read from
    /// the work area once, when the control is built.
    /// </summary>
    private readonly double minWidth = 100d;
    private readonly double minHeight = 100d;
    private readonly double maxWidth = SystemParameters.WorkArea.Width;
    private readonly double maxHeight = SystemParameters.WorkArea.Height;
    /// <summary>
    /// Records the pointer position, in the pressed grid's coordinates, at the last press; all
    /// eight move handlers measure their delta from it.
    /// </summary>
    private Point dragStartPoint;
    /// <summary>
    /// Keeps the window whose PreviewMouseDown was subscribed on open, so that Popup_Closed can
    /// unsubscribe the same handler.
    /// </summary>
    private Window? owner;
    /// <summary>
    /// Is true from open until the first close is handled, so EndEdit is raised once even when
    /// Popup_Closed runs twice.
    /// </summary>
    private bool isEditing;

    public double PopupWidth
    {
        get => (double)GetValue(PopupWidthProperty);
        set => SetValue(PopupWidthProperty, value);
    }
    public double PopupHeight
    {
        get => (double)GetValue(PopupHeightProperty);
        set => SetValue(PopupHeightProperty, value);
    }
    public object Content
    {
        get => GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }
    public object PopupContent
    {
        get => GetValue(PopupContentProperty);
        set => SetValue(PopupContentProperty, value);
    }
    public PopupButtonResizeMode ResizeMode
    {
        get => (PopupButtonResizeMode)GetValue(ResizeModeProperty);
        set => SetValue(ResizeModeProperty, value);
    }

    static PopupButton()
    {
        // Points the default style key at this type, so the theme's style and template for
        // PopupButton apply instead of those for Control.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupButton), new FrameworkPropertyMetadata(typeof(PopupButton)));
    }

    public override void OnApplyTemplate()
    {
        // Handlers are detached from the old template parts before the new ones are fetched;
        // otherwise the old parts would keep calling this control after a re-template.
        RemoveEvents();
        base.OnApplyTemplate();
        AddEvents();
    }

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


        // Wiring is all or nothing: if any part is missing, no handler is attached, and
        // RemoveEvents later skips for the same reason.
        if (popup == null ||
            resizeLeft == null || resizeTop == null || resizeRight == null || resizeBottom == null
            || resizeLeftTop == null || resizeLeftBottom == null || resizeRightTop == null || resizeRightBottom == null)
        {
            return;
        }

        // Shifts the popup 10 units up and to the left of its placement target; Popup_Closed
        // restores these values after a drag has moved them.
        popup.HorizontalOffset = -10;
        popup.VerticalOffset = -10;

        popup.Opened += Popup_Opened;
        popup.Closed += Popup_Closed;

        // Every grid shares the press and release handlers, which only capture or release the
        // mouse and set the start point.
        foreach (var grid in new[] { resizeLeft, resizeTop, resizeRight, resizeBottom, resizeLeftTop, resizeLeftBottom, resizeRightTop, resizeRightBottom })
        {
            grid.PreviewMouseDown += Resize_PreviewMouseDown;
            grid.PreviewMouseUp += Resize_PreviewMouseUp;
        }

        // Each grid gets its own move handler, because each edge decides which dimension changes
        // and whether the offset must follow.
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
        if (popup == null ||
            resizeLeft == null || resizeTop == null || resizeRight == null || resizeBottom == null
            || resizeLeftTop == null || resizeLeftBottom == null || resizeRightTop == null || resizeRightBottom == null)
        {
            return;
        }

        popup.Opened -= Popup_Opened;
        popup.Closed -= Popup_Closed;

        foreach (var grid in new[] { resizeLeft, resizeTop, resizeRight, resizeBottom, resizeLeftTop, resizeLeftBottom, resizeRightTop, resizeRightBottom })
        {
            grid.PreviewMouseDown -= Resize_PreviewMouseDown;
            grid.PreviewMouseUp -= Resize_PreviewMouseUp;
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
    /// Moving the left edge changes the width in the opposite direction to the pointer. For
    /// example, with a width of 600 and a delta of -20, the width becomes 620 and HorizontalOffset
    /// goes from -10 to -30, so the right edge stays in place.
    /// </summary>
    private void ResizeLeft_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        var delta = currentPoint.X - dragStartPoint.X;
        // Both bounds are strict, and a step that would break either one is dropped rather than
        // clamped, so a fast drag can stop short of the limit.
        if (minWidth < PopupWidth - delta && PopupWidth - delta < maxWidth)
        {
            PopupWidth -= delta;
            popup.HorizontalOffset += delta;
        }
    }
    /// <summary>
    /// Mirrors the left edge on the vertical axis: height shrinks as the pointer moves down, and
    /// VerticalOffset moves by the same amount to keep the bottom edge fixed.
    /// </summary>
    private void ResizeTop_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        var delta = currentPoint.Y - dragStartPoint.Y;
        if (minHeight < PopupHeight - delta && PopupHeight - delta < maxHeight)
        {
            PopupHeight -= delta;
            popup.VerticalOffset += delta;
        }
    }
    /// <summary>
    /// Only the width changes and the offset stays the same, so the left edge stays fixed while the
    /// right edge follows the pointer.
    /// </summary>
    private void ResizeRight_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        var delta = currentPoint.X - dragStartPoint.X;
        if (minWidth < PopupWidth + delta && PopupWidth + delta < maxWidth)
        {
            PopupWidth += delta;
        }
    }
    /// <summary>
    /// Only the height changes, so the top edge stays fixed.
    /// </summary>
    private void ResizeBottom_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        var delta = currentPoint.Y - dragStartPoint.Y;
        if (minHeight < PopupHeight + delta && PopupHeight + delta < maxHeight)
        {
            PopupHeight += delta;
        }
    }

    /// <summary>
    /// The two axes are checked in separate blocks, so a step can apply horizontally while its
    /// vertical part is rejected at a limit, or the reverse.
    /// </summary>
    private void ResizeLeftTop_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        {
            var delta = currentPoint.X - dragStartPoint.X;
            if (minWidth < PopupWidth - delta && PopupWidth - delta < maxWidth)
            {
                PopupWidth -= delta;
                popup.HorizontalOffset += delta;
            }
        }
        {
            var delta = currentPoint.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight - delta && PopupHeight - delta < maxHeight)
            {
                PopupHeight -= delta;
                popup.VerticalOffset += delta;
            }
        }

    }
    /// <summary>
    /// Combines left-edge behaviour on X (width and offset) with bottom-edge behaviour on Y (height
    /// only).
    /// </summary>
    private void ResizeLeftBottom_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        {
            var delta = currentPoint.X - dragStartPoint.X;
            if (minWidth < PopupWidth - delta && PopupWidth - delta < maxWidth)
            {
                PopupWidth -= delta;
                popup.HorizontalOffset += delta;
            }
        }
        {
            var delta = currentPoint.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight + delta && PopupHeight + delta < maxHeight)
            {
                PopupHeight += delta;
            }
        }
    }
    /// <summary>
    /// Combines right-edge behaviour on X (width only) with top-edge behaviour on Y (height and
    /// offset).
    /// </summary>
    private void ResizeRightTop_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || popup == null || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        {
            var delta = currentPoint.X - dragStartPoint.X;
            if (minWidth < PopupWidth + delta && PopupWidth + delta < maxWidth)
            {
                PopupWidth += delta;
            }
        }
        {
            var delta = currentPoint.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight - delta && PopupHeight - delta < maxHeight)
            {
                PopupHeight -= delta;
                popup.VerticalOffset += delta;
            }
        }
    }
    /// <summary>
    /// Grows or shrinks both dimensions from the fixed top-left corner, so neither offset changes.
    /// </summary>
    private void ResizeRightBottom_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not Grid grid || !grid.IsMouseCaptured)
        {
            return;
        }

        Point currentPoint = e.GetPosition(grid);
        {
            var delta = currentPoint.X - dragStartPoint.X;
            if (minWidth < PopupWidth + delta && PopupWidth + delta < maxWidth)
            {
                PopupWidth += delta;
            }
        }
        {
            var delta = currentPoint.Y - dragStartPoint.Y;
            if (minHeight < PopupHeight + delta && PopupHeight + delta < maxHeight)
            {
                PopupHeight += delta;
            }
        }

    }

    /// <summary>
    /// Any mouse button starts a drag.
    /// </summary>
    private void Resize_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Grid grid)
        {
            return;
        }

        // Capture keeps move events coming to this grid after the pointer leaves its thin area,
        // and the move handlers act only while the capture is held.
        grid.CaptureMouse();

        dragStartPoint = e.GetPosition(grid);
    }
    /// <summary>
    /// Releasing capture ends the drag, because every move handler returns early once
    /// IsMouseCaptured is false.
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
    /// Raises BeginEdit and subscribes to presses anywhere in the hosting window, so that a press
    /// outside the popup can close it.
    /// </summary>
    private void Popup_Opened(object? sender, EventArgs e)
    {
        // Looks up the window at open time rather than once, because the control may sit in a
        // different window each time.
        owner = Window.GetWindow(this);
        if (owner != null)
        {
            owner.PreviewMouseDown += Owner_PreviewMouseDown;
        }

        isEditing = true;
        BeginEdit?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs both from the Closed event and from a direct call in Owner_PreviewMouseDown. The first
    /// run clears isEditing, so the second run returns early without raising EndEdit again.
    /// </summary>
    private void Popup_Closed(object? sender, EventArgs e)
    {
        if (!isEditing)
        {
            return;
        }

        EndEdit?.Invoke(this, EventArgs.Empty);

        isEditing = false;
        // Puts the popup back at its starting offsets, so the next opening starts in the same
        // place even after a left or top drag shifted it.
        if (sender is Popup popup)
        {
            popup.HorizontalOffset = -10;
            popup.VerticalOffset = -10;
        }


        if (owner != null)
        {
            owner.PreviewMouseDown -= Owner_PreviewMouseDown;
            owner = null;
        }
    }
    /// <summary>
    /// Closes the popup when a press in the owning window does not land over the popup's child, so
    /// clicks inside the popup leave it open.
    /// </summary>
    private void Owner_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (!popup.Child.IsMouseOver)
        {
            popup.IsOpen = false;
            // Setting IsOpen to false raises Closed, and this direct call also runs Popup_Closed;
            // the isEditing check lets only the first of the two take effect.
            Popup_Closed(popup, EventArgs.Empty);
        }
    }

    #region IPropertyEditorControl
    /// <summary>
    /// BeginEdit fires when the popup opens, and EndEdit fires once when it closes.
    /// </summary>
    public event EventHandler? BeginEdit;
    public event EventHandler? EndEdit;
    #endregion
}
