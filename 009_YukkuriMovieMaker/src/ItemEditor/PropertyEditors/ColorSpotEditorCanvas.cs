/*
 * Shows a live, zoomable preview of a color-spot gradient and lets the user add, select, drag and
 * remove spots on it. Snapshots from the view model flow through UpdateGeometry into spot
 * positions, logical bounds and a fit scale. ToScreen and ToLogical then map between those logical
 * coordinates and pixels for drawing, hit-testing, sampling and adding spots. The preview is
 * rendered into a small bitmap only when previewDirty is set, which happens when the gradient
 * inputs, size, zoom or pan change. Mouse handlers start a spot drag, a rectangle selection or
 * panning, and EndInteraction clears all of that state and releases mouse capture.
 */
using System.ComponentModel;
using System.Numerics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

internal sealed class ColorSpotEditorCanvas : FrameworkElement
{
    /// <summary>
    /// Margin in device-independent pixels kept on each side when fitting; UpdateTransform
    /// subtracts it twice per axis.
    /// </summary>
    private const double Padding = 40;
    /// <summary>
    /// On-screen spot radius; FindSpot accepts hits up to PointRadius + 5 = 12 pixels from a spot's
    /// center.
    /// </summary>
    private const double PointRadius = 7;
    /// <summary>
    /// Bounds applied to the wheel zoom multiplier, relative to the fitted scale.
    /// </summary>
    private const double MinimumZoom = 0.2;
    private const double MaximumZoom = 20;
    /// <summary>
    /// The preview width is capped at this many pixels, with the height following the aspect ratio,
    /// and the bitmap is stretched over the element; a 480x300 canvas gives a 192x120 bitmap.
    /// </summary>
    private const int PreviewMaxWidth = 192;

    private ColorSpotEditorViewModel? viewModel;
    /// <summary>
    /// Index-aligned with snapshots and with viewModel.Items; loops stop at the shorter of
    /// positions and Items.
    /// </summary>
    private Vector2[] positions = [];
    private ColorSpotSnapshot[] snapshots = [];
    private float previewSharpness;
    /// <summary>
    /// The logical reference frame is -100..100 in Normalized mode and -50..50 otherwise; its
    /// height is the scale handed to gradient evaluation.
    /// </summary>
    private Rect referenceRect;
    /// <summary>
    /// referenceRect unioned with every finite spot position, at least 1x1; it is Empty when there
    /// is no view model, and OnRender then skips everything but the background.
    /// </summary>
    private Rect logicalBounds;
    /// <summary>
    /// Fit scale from logical units to pixels; zoom multiplies it and pan is a pixel offset added
    /// after scaling.
    /// </summary>
    private double baseScale = 1;
    private double zoom = 1;
    private System.Windows.Vector pan;
    /// <summary>
    /// Anchor for the per-move deltas used by spot dragging and panning.
    /// </summary>
    private Point lastMousePosition;

    private Point? rectangleSelectionStart;
    private Point rectangleSelectionCurrent;
    private bool rectangleSelectionMoved;
    /// <summary>
    /// Distance in pixels the pointer must travel before a rectangle selection counts: 4 for
    /// right-drag, 0 for a modifier left-drag.
    /// </summary>
    private double rectangleSelectionThreshold;

    private ColorSpotEditorItemViewModel? draggingSpot;
    private bool isPanning;
    private byte[] previewPixels = [];
    private WriteableBitmap? previewBitmap;
    private bool previewDirty = true;
    private readonly CheckerBackground checkerBackground;

    private readonly Pen pointPen = CreatePen(Colors.White, 2);
    private readonly Pen selectedPointPen = CreatePen(SystemColors.HighlightColor, 4);
    private readonly System.Windows.Media.Brush selectionRectangleBrush = CreateBrush(Color.FromArgb(77, SystemColors.HotTrackColor.R, SystemColors.HotTrackColor.G, SystemColors.HotTrackColor.B));
    private readonly Pen selectionRectanglePen = CreatePen(SystemColors.HighlightColor, 1);
    private readonly Pen referenceRectPen = CreateDashedPen(Color.FromArgb(130, 255, 255, 255), 1);

    /// <summary>
    /// Focusable is needed so Delete and Backspace reach OnKeyDown, and linear scaling smooths the
    /// stretched low-resolution preview.
    /// </summary>
    public ColorSpotEditorCanvas()
    {
        Focusable = true;
        ClipToBounds = true;
        RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.Linear);
        checkerBackground = new(this);
        DataContextChanged += OnDataContextChanged;
        SizeChanged += OnSizeChanged;
        MouseLeftButtonDown += OnMouseLeftButtonDown;
        MouseLeftButtonUp += OnMouseLeftButtonUp;
        MouseDown += OnMouseDown;
        MouseUp += OnMouseUp;
        MouseMove += OnMouseMove;
        MouseWheel += OnMouseWheel;
        LostMouseCapture += OnLostMouseCapture;
        KeyDown += OnKeyDown;
        Unloaded += OnUnloaded;
    }

    /// <summary>
    /// Resets zoom and pan to the fitted view and forces the preview to be regenerated.
    /// </summary>
    public void FitView()
    {
        zoom = 1;
        pan = default;
        previewDirty = true;
        UpdateGeometry();
        InvalidateVisual();
    }

    /// <summary>
    /// Drawing order layers the spots above the selection rectangle, the reference frame and the
    /// preview; UpdateTransform runs here so baseScale tracks the current ActualWidth and
    /// ActualHeight.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        DrawBackground(drawingContext);
        if (viewModel is null || logicalBounds.IsEmpty) return;
        UpdateTransform();
        DrawPreview(drawingContext);
        DrawReferenceRect(drawingContext);
        DrawSelectionRectangle(drawingContext);
        DrawPoints(drawingContext);
    }

    private void DrawBackground(DrawingContext drawingContext)
    {
        drawingContext.DrawRectangle(checkerBackground.GetBrush(), null, new(RenderSize));
    }

    private void DrawPreview(DrawingContext drawingContext)
    {
        if (snapshots.Length == 0 || ActualWidth <= 0 || ActualHeight <= 0) return;
        if (previewDirty || previewBitmap is null) RenderPreview();
        if (previewBitmap is not null) drawingContext.DrawImage(previewBitmap, new(RenderSize));
    }

    /// <summary>
    /// Evaluates the gradient once per bitmap pixel, at the pixel's center mapped to logical
    /// coordinates. Color components X, Y, Z and W are written as R, G, B and A into the BGRA byte
    /// order of Pbgra32. The bitmap and buffer are reallocated only when the pixel size changes.
    /// </summary>
    private void RenderPreview()
    {
        int width = Math.Max(1, (int)Math.Ceiling(Math.Min(ActualWidth, PreviewMaxWidth)));
        // DrawPreview has already ensured ActualWidth is positive, so this division is defined.
        int height = Math.Max(1, (int)Math.Ceiling(ActualHeight * width / ActualWidth));
        if (previewBitmap is null || previewBitmap.PixelWidth != width || previewBitmap.PixelHeight != height)
        {
            previewBitmap = new(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);
            // checked makes an oversized buffer throw instead of wrapping to a wrong length.
            previewPixels = new byte[checked(width * height * 4)];
        }
        float sharpness = previewSharpness;
        // Same scale as SampleColor: 200 in Normalized mode, 100 otherwise.
        float scale = (float)Math.Max(1, referenceRect.Height);
        double screenScaleX = ActualWidth / width;
        double screenScaleY = ActualHeight / height;
        var snapshotSpan = snapshots.AsSpan();
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // The +0.5 samples the pixel center, and screenScale converts the bitmap pixel
                // back to element coordinates.
                var logical = ToLogical(new((x + 0.5) * screenScaleX, (y + 0.5) * screenScaleY));
                var color = ColorSpotGradientMath.Evaluate(snapshotSpan, logical, sharpness, scale);
                int i = (y * width + x) * 4;
                previewPixels[i] = ToByte(color.Z);
                previewPixels[i + 1] = ToByte(color.Y);
                previewPixels[i + 2] = ToByte(color.X);
                previewPixels[i + 3] = ToByte(color.W);
            }
        }
        previewBitmap.WritePixels(new(0, 0, width, height), previewPixels, width * 4, 0);
        previewDirty = false;
    }

    private void DrawReferenceRect(DrawingContext drawingContext)
    {
        var topLeft = ToScreen(new((float)referenceRect.Left, (float)referenceRect.Top));
        var bottomRight = ToScreen(new((float)referenceRect.Right, (float)referenceRect.Bottom));
        drawingContext.DrawRectangle(null, referenceRectPen, new(topLeft, bottomRight));
    }

    /// <summary>
    /// viewModel is non-null here because OnRender returns early without it.
    /// </summary>
    private void DrawPoints(DrawingContext drawingContext)
    {
        for (int i = 0; i < positions.Length && i < viewModel!.Items.Count; i++)
        {
            var point = ToScreen(positions[i]);
            var item = viewModel.Items[i];
            drawingContext.DrawEllipse(item.Brush, item.IsSelected ? selectedPointPen : pointPen, point, PointRadius, PointRadius);
        }
    }

    private void DrawSelectionRectangle(DrawingContext drawingContext)
    {
        if (rectangleSelectionStart is null || !rectangleSelectionMoved) return;
        drawingContext.DrawRectangle(selectionRectangleBrush, selectionRectanglePen, GetSelectionRectangle());
    }

    /// <summary>
    /// Constructing a Rect from two points normalizes the corners, so dragging in any direction
    /// yields a valid rectangle.
    /// </summary>
    private Rect GetSelectionRectangle()
        => rectangleSelectionStart is { } start ? new(start, rectangleSelectionCurrent) : Rect.Empty;

    /// <summary>
    /// A resize refits the view, which also discards the current zoom and pan.
    /// </summary>
    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        previewDirty = true;
        FitView();
    }

    /// <summary>
    /// Ends any drag and releases capture when the element leaves the tree.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        EndInteraction();
    }

    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        Focus();
        // Focus is taken so a following Delete key removes the selection.
        e.Handled = HandleLeftButtonDown(e.GetPosition(this), e.ClickCount, Keyboard.Modifiers);
    }

    /// <summary>
    /// Decides in order: a hit spot is selected (Ctrl adds, Shift selects a range) and, if it ends
    /// up selected, dragging starts. Empty space with a modifier starts a rectangle selection with
    /// no threshold. Otherwise a single click adds a spot, and the second press of a double click
    /// is consumed without adding another. Returns false only when there is no view model.
    /// </summary>
    private bool HandleLeftButtonDown(Point position, int clickCount, ModifierKeys modifiers, bool captureMouse = true)
    {
        lastMousePosition = position;
        bool additive = modifiers.HasFlag(ModifierKeys.Control);
        bool range = modifiers.HasFlag(ModifierKeys.Shift);
        var point = FindSpot(position);
        if (point is not null && viewModel is not null)
        {
            viewModel.SelectSpot(point, additive, range);
            if (point.IsSelected)
            {
                draggingSpot = point;
                viewModel.BeginSpotDrag(point);
                if (captureMouse) CaptureMouse();
            }
            return true;
        }
        if (additive || range)
        {
            BeginRectangleSelection(position, 0, captureMouse);
            return true;
        }
        if (viewModel is not null)
        {
            if (clickCount == 1)
            {
                var logical = ToLogical(position);
                viewModel.AddSpot(logical, SampleColor(logical));
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// A new spot takes the color currently shown at that point, evaluated with the preview's
    /// sharpness and scale.
    /// </summary>
    private Color SampleColor(Vector2 logical)
    {
        float scale = (float)Math.Max(1, referenceRect.Height);
        return ColorSpotGradientMath.ToColor(ColorSpotGradientMath.Evaluate(snapshots, logical, previewSharpness, scale));
    }

    private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // The selection is applied before EndInteraction clears rectangleSelectionStart.
        CompleteRectangleSelection();
        EndInteraction();
        e.Handled = true;
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Right)
        {
            Focus();
            // Right button always starts a rectangle selection; the 4-pixel threshold keeps a
            // plain right click from replacing the selection.
            BeginRectangleSelection(e.GetPosition(this), 4);
            e.Handled = true;
            return;
        }
        if (e.ChangedButton != MouseButton.Middle) return;
        lastMousePosition = e.GetPosition(this);
        e.Handled = HandleMiddleButtonDown(lastMousePosition);
    }

    /// <summary>
    /// Middle click on a spot deletes it; elsewhere it starts panning.
    /// </summary>
    private bool HandleMiddleButtonDown(Point position, bool captureMouse = true)
    {
        var point = FindSpot(position);
        if (point is not null && viewModel is not null)
        {
            viewModel.RemoveSpot(point);
            return true;
        }
        isPanning = true;
        Cursor = Cursors.Hand;
        if (captureMouse) CaptureMouse();
        return true;
    }

    private void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Right && rectangleSelectionStart is not null)
        {
            CompleteRectangleSelection();
            EndInteraction();
            e.Handled = true;
            return;
        }
        if (e.ChangedButton != MouseButton.Middle) return;
        EndInteraction();
        e.Handled = true;
    }

    /// <summary>
    /// Priority is rectangle selection, then spot drag, then panning, then the hover cursor.
    /// </summary>
    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        var position = e.GetPosition(this);
        if (rectangleSelectionStart is not null)
        {
            rectangleSelectionCurrent = position;
            if (!rectangleSelectionMoved && rectangleSelectionThreshold <= (position - rectangleSelectionStart.Value).Length)
            {
                rectangleSelectionMoved = true;
            }
            if (rectangleSelectionMoved) InvalidateVisual();
            return;
        }
        if (draggingSpot is not null && viewModel is not null)
        {
            // Screen delta divided by the total scale gives a logical delta; with baseScale 2 and
            // zoom 1.5, a 6-pixel move drags spots by 2 units. The floor avoids division by zero.
            double scale = Math.Max(0.0001, baseScale * zoom);
            viewModel.DragSelectedSpots(new(
                (float)((position.X - lastMousePosition.X) / scale),
                (float)((position.Y - lastMousePosition.Y) / scale)));
            lastMousePosition = position;
        }
        else if (isPanning)
        {
            // Panning changes the pixel-to-logical mapping, so the preview must be regenerated.
            pan += position - lastMousePosition;
            lastMousePosition = position;
            previewDirty = true;
            InvalidateVisual();
        }
        else
        {
            Cursor = FindSpot(position) is null ? Cursors.Arrow : Cursors.SizeAll;
        }
    }

    private void OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var mouse = e.GetPosition(this);
        double oldZoom = zoom;
        // Each wheel notch multiplies or divides zoom by 1.15, clamped to the allowed range.
        zoom = Math.Clamp(zoom * (e.Delta > 0 ? 1.15 : 1 / 1.15), MinimumZoom, MaximumZoom);
        // At a zoom limit nothing changes, and the event is left unhandled.
        if (Math.Abs(oldZoom - zoom) < double.Epsilon) return;
        var center = new Point(ActualWidth / 2, ActualHeight / 2);
        // Keeps the logical point under the cursor fixed: its offset from the panned center scales
        // with zoom, so pan absorbs the difference; an offset of (100, 0) zooming 1 to 1.15 moves
        // pan by -15.
        var vector = mouse - center - pan;
        pan += vector - vector * (zoom / oldZoom);
        previewDirty = true;
        InvalidateVisual();
        e.Handled = true;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Deleting is ignored while a drag is in progress.
        if (viewModel is null || draggingSpot is not null) return;
        if (e.Key is Key.Back or Key.Delete)
        {
            viewModel.RemoveSelectedSpots();
            e.Handled = true;
        }
    }

    private void BeginRectangleSelection(Point position, double threshold, bool captureMouse = true)
    {
        lastMousePosition = position;
        rectangleSelectionStart = position;
        rectangleSelectionCurrent = position;
        rectangleSelectionMoved = false;
        rectangleSelectionThreshold = threshold;
        if (captureMouse) CaptureMouse();
        Cursor = Cursors.Cross;
        InvalidateVisual();
    }

    /// <summary>
    /// The parameter lets DataContextChanged end a drag on the outgoing view model before the field
    /// is replaced. State is cleared before releasing capture, so the LostMouseCapture re-entry
    /// finds nothing left to end.
    /// </summary>
    private void EndInteraction(ColorSpotEditorViewModel? interactionViewModel = null)
    {
        var interactionTarget = interactionViewModel ?? viewModel;
        if (draggingSpot is not null) interactionTarget?.EndSpotDrag();
        draggingSpot = null;
        rectangleSelectionStart = null;
        rectangleSelectionMoved = false;
        isPanning = false;
        if (IsMouseCaptured) ReleaseMouseCapture();
        Cursor = Cursors.Arrow;
        InvalidateVisual();
    }

    private void OnLostMouseCapture(object sender, MouseEventArgs e)
    {
        EndInteraction();
    }

    /// <summary>
    /// A rectangle that never passed its threshold leaves the selection untouched; otherwise the
    /// selection is replaced by the spots whose screen positions lie inside it.
    /// </summary>
    private void CompleteRectangleSelection()
    {
        if (rectangleSelectionStart is null || !rectangleSelectionMoved || viewModel is null) return;
        var rectangle = GetSelectionRectangle();
        var selected = positions
            .Select((position, index) => (Point: ToScreen(position), Index: index))
            .Where(item => item.Index < viewModel.Items.Count && rectangle.Contains(item.Point))
            .Select(item => viewModel.Items[item.Index])
            .ToArray();
        viewModel.ReplaceSelection(selected);
    }

    /// <summary>
    /// Returns the nearest spot within 12 pixels; strict comparison keeps the lower index on equal
    /// distances.
    /// </summary>
    private ColorSpotEditorItemViewModel? FindSpot(Point mouse)
    {
        if (viewModel is null) return null;
        int nearest = -1;
        double nearestDistance = PointRadius + 5;
        for (int i = 0; i < positions.Length && i < viewModel.Items.Count; i++)
        {
            double distance = (ToScreen(positions[i]) - mouse).Length;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = i;
            }
        }
        return nearest >= 0 ? viewModel.Items[nearest] : null;
    }

    /// <summary>
    /// Unsubscribes from the old view model so it no longer triggers redraws of this canvas.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (viewModel is not null)
        {
            EndInteraction(viewModel);
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
        viewModel = e.NewValue as ColorSpotEditorViewModel;
        if (viewModel is not null) viewModel.PropertyChanged += OnViewModelPropertyChanged;
        FitView();
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // These properties change spot data or the coordinate frame and require rebuilding
        // geometry; a SelectedItem change only needs a redraw.
        if (e.PropertyName is nameof(ColorSpotEditorViewModel.CanvasRevision)
            or nameof(ColorSpotEditorViewModel.Items)
            or nameof(ColorSpotEditorViewModel.CoordinateMode))
        {
            UpdateGeometry();
            InvalidateVisual();
        }
        else if (e.PropertyName == nameof(ColorSpotEditorViewModel.SelectedItem))
        {
            InvalidateVisual();
        }
    }

    private void UpdateGeometry()
    {
        var newSnapshots = viewModel?.GetSnapshots() ?? [];
        float newSharpness = viewModel?.GetSharpness() ?? 0;
        var newReferenceRect = viewModel?.CoordinateMode == CoordinateMode.Normalized
            ? new Rect(-100, -100, 200, 200)
            : new Rect(-50, -50, 100, 100);
        // The comparison with the previous inputs lets unchanged data reuse the cached preview.
        if (!newSnapshots.AsSpan().SequenceEqual(snapshots) || newSharpness != previewSharpness || newReferenceRect != referenceRect)
            previewDirty = true;
        snapshots = newSnapshots;
        previewSharpness = newSharpness;
        referenceRect = newReferenceRect;
        positions = snapshots.Select(snapshot => snapshot.Position).ToArray();
        if (viewModel is null)
        {
            logicalBounds = Rect.Empty;
            return;
        }
        var bounds = referenceRect;
        // Non-finite positions are skipped so the bounds stay finite.
        foreach (var point in positions.Where(point => float.IsFinite(point.X) && float.IsFinite(point.Y)))
        {
            bounds.Union(new Point(point.X, point.Y));
        }
        // The minimum size of 1 keeps UpdateTransform from dividing by zero.
        logicalBounds = new(bounds.X, bounds.Y, Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
        UpdateTransform();
    }

    /// <summary>
    /// Fits logical bounds into the padded area; a 480x300 element with 200x200 bounds gives
    /// min(400/200, 220/200) = 1.1.
    /// </summary>
    private void UpdateTransform()
    {
        if (logicalBounds.IsEmpty) return;
        double availableWidth = Math.Max(1, ActualWidth - Padding * 2);
        double availableHeight = Math.Max(1, ActualHeight - Padding * 2);
        baseScale = Math.Min(availableWidth / logicalBounds.Width, availableHeight / logicalBounds.Height);
    }

    /// <summary>
    /// The center of logicalBounds maps to the element's center, shifted by pan.
    /// </summary>
    private Point ToScreen(Vector2 point)
    {
        double scale = baseScale * zoom;
        return new(
            (point.X - logicalBounds.X - logicalBounds.Width / 2) * scale + ActualWidth / 2 + pan.X,
            (point.Y - logicalBounds.Y - logicalBounds.Height / 2) * scale + ActualHeight / 2 + pan.Y);
    }

    /// <summary>
    /// Inverse of ToScreen, with the same scale floor as dragging.
    /// </summary>
    private Vector2 ToLogical(Point point)
    {
        double scale = Math.Max(0.0001, baseScale * zoom);
        return new(
            (float)((point.X - ActualWidth / 2 - pan.X) / scale + logicalBounds.X + logicalBounds.Width / 2),
            (float)((point.Y - ActualHeight / 2 - pan.Y) / scale + logicalBounds.Y + logicalBounds.Height / 2));
    }

    /// <summary>
    /// Maps 0..1 to 0..255 and clamps values out of range; 0.5 gives 127.5, which rounds to even as
    /// 128.
    /// </summary>
    private static byte ToByte(float value) => (byte)Math.Clamp(MathF.Round(value * 255), 0, 255);

    /// <summary>
    /// Frozen pens and brushes cannot be modified afterward and need no change tracking.
    /// </summary>
    private static Pen CreatePen(Color color, double thickness)
    {
        var pen = new Pen(CreateBrush(color), thickness);
        pen.Freeze();
        return pen;
    }

    private static Pen CreateDashedPen(Color color, double thickness)
    {
        var pen = new Pen(CreateBrush(color), thickness) { DashStyle = System.Windows.Media.DashStyles.Dash };
        pen.Freeze();
        return pen;
    }

    private static System.Windows.Media.SolidColorBrush CreateBrush(Color color)
    {
        var brush = new System.Windows.Media.SolidColorBrush(color);
        brush.Freeze();
        return brush;
    }

}
