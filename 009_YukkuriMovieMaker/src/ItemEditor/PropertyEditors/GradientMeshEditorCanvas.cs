/*
 * Draws and edits a gradient mesh. On each render it reads point positions and the mesh area size
 * from the view model in DataContext, fits them to the control, and paints a checker background, a
 * rendered preview, grid lines, the handles of selected points and the points. A mouse press tests
 * handles first, then points, and starts a drag that sends deltas in logical units to the view
 * model until the button is released or capture is lost. Changes to CanvasRevision, Items or
 * SelectedItem trigger a redraw. The preview renderer is created on first use and disposed on
 * Unloaded.
 */
using System.ComponentModel;
using System.Numerics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

/// <summary>
/// Editor surface for the gradient mesh: draws the mesh preview (through
/// GradientMeshEditorRenderer when a graphics device is available), the grid lines, the points and
/// the handles of selected points, and maps mouse input onto GradientMeshEditorViewModel. The mesh
/// area (centred on the origin) is fitted to the control with Padding on each side.
/// </summary>
internal sealed class GradientMeshEditorCanvas : FrameworkElement
{
    /// <summary>
    /// Padding is the screen margin kept around the mesh area. The radii are the drawn sizes, and
    /// hit-testing adds 5 pixels to the point radius and 4 to the handle radius.
    /// </summary>
    private const double Padding = 40;
    private const double PointRadius = 7;
    private const double HandleRadius = 4;

    private GradientMeshEditorViewModel? viewModel;
    private GradientMeshEditorRenderer? renderer;
    /// <summary>
    /// This flag is set once the renderer cannot be created, so later renders skip the preview
    /// without trying again.
    /// </summary>
    private bool rendererUnavailable;
    /// <summary>
    /// UpdateGeometry refreshes positions, meshSize and scale at the start of each render.
    /// Hit-testing and drags reuse these values until the next render.
    /// </summary>
    private Vector2[] positions = [];
    private Vector2 meshSize;
    private double scale = 1;
    /// <summary>
    /// Each mouse move is turned into a delta from this point.
    /// </summary>
    private Point lastMousePosition;
    private GradientMeshEditorPointViewModel? draggingPoint;
    /// <summary>
    /// OnMouseMove checks isDraggingHandle before draggingPoint, and EndInteraction clears both.
    /// </summary>
    private bool isDraggingHandle;
    private readonly CheckerBackground checkerBackground;

    /// <summary>
    /// CreatePen freezes each pen once, so every render can reuse it without change tracking.
    /// </summary>
    private readonly Pen pointPen = CreatePen(Colors.White, 2);
    private readonly Pen selectedPointPen = CreatePen(SystemColors.HighlightColor, 4);
    private readonly Pen gridPen = CreatePen(Color.FromArgb(130, 255, 255, 255), 1);
    private readonly Pen handlePen = CreatePen(SystemColors.HighlightColor, 1);

    public GradientMeshEditorCanvas()
    {
        Focusable = true;
        ClipToBounds = true;
        checkerBackground = new(this);
        DataContextChanged += OnDataContextChanged;
        SizeChanged += (_, _) => InvalidateVisual();
        MouseLeftButtonDown += OnMouseLeftButtonDown;
        // Releasing the left button ends any drag. LostMouseCapture covers capture lost in other
        // ways, and Unloaded also ends the drag and frees the renderer.
        MouseLeftButtonUp += (_, e) => { EndInteraction(); e.Handled = true; };
        MouseRightButtonDown += OnMouseRightButtonDown;
        MouseMove += OnMouseMove;
        LostMouseCapture += (_, _) => EndInteraction();
        Unloaded += (_, _) =>
        {
            EndInteraction();
            renderer?.Dispose();
            renderer = null;
        };
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        // The checker background is drawn even without a view model, so an empty editor still
        // shows its surface.
        drawingContext.DrawRectangle(checkerBackground.GetBrush(), null, new(RenderSize));
        if (viewModel is null) return;
        // Geometry is recomputed before drawing, so every draw step and the hit-tests that follow
        // share the same scale.
        UpdateGeometry();
        DrawPreview(drawingContext);
        DrawGrid(drawingContext);
        DrawHandles(drawingContext);
        DrawPoints(drawingContext);
    }

    private void UpdateGeometry()
    {
        positions = viewModel?.GetPointPositions() ?? [];
        meshSize = viewModel?.GetMeshAreaSize() ?? default;
        double availableWidth = Math.Max(1, ActualWidth - Padding * 2);
        double availableHeight = Math.Max(1, ActualHeight - Padding * 2);
        // Uniform scale that fits the mesh area into the padded control; a zero-sized mesh keeps
        // scale 1.
        scale = meshSize.X > 0 && meshSize.Y > 0 ? Math.Min(availableWidth / meshSize.X, availableHeight / meshSize.Y) : 1;
    }

    private void DrawPreview(DrawingContext drawingContext)
    {
        if (rendererUnavailable || ActualWidth <= 0 || ActualHeight <= 0) return;
        // With ExtendOutside the view model receives the logical rectangle that covers the whole
        // control, found by mapping its corners through ToLogical, so patches reach the edges.
        // Otherwise only the mesh's own patches are drawn.
        var patches = viewModel!.ExtendOutside
            ? viewModel.GetExtendedGradientMeshPatches(ToLogical(new(0, 0)).X, ToLogical(new(0, 0)).Y, ToLogical(new(ActualWidth, ActualHeight)).X, ToLogical(new(ActualWidth, ActualHeight)).Y)
            : viewModel.GetGradientMeshPatches();
        if (patches.Length == 0) return;
        renderer ??= GradientMeshEditorRenderer.TryCreate();
        if (renderer is null)
        {
            // No graphics device: the preview is skipped, the points stay editable.
            rendererUnavailable = true;
            return;
        }
        // The pixel size is rounded up and kept at least 1, so the renderer always gets a
        // non-empty target.
        int width = Math.Max(1, (int)Math.Ceiling(ActualWidth));
        int height = Math.Max(1, (int)Math.Ceiling(ActualHeight));
        // This is the same mapping as ToScreen: scale first, then move the origin to the centre of
        // the control.
        var transform = Matrix3x2.CreateScale((float)scale) * Matrix3x2.CreateTranslation((float)(ActualWidth / 2), (float)(ActualHeight / 2));
        // The image is drawn only when Render reports success and an image exists. Otherwise this
        // frame has no preview.
        if (renderer.Render(patches, width, height, transform) && renderer.ImageSource is { } image)
            drawingContext.DrawImage(image, new(0, 0, width, height));
    }

    private void DrawGrid(DrawingContext drawingContext)
    {
        int columns = viewModel!.HorizontalCount;
        // Points are in row order with HorizontalCount per row. The grid is skipped for this
        // render if the positions do not match Items in count.
        if (columns < 1 || positions.Length != viewModel.Items.Count) return;
        for (int i = 0; i < positions.Length; i++)
        {
            // Lines go to the right and down neighbours, so each grid edge is drawn once.
            if (i % columns < columns - 1 && i + 1 < positions.Length)
                drawingContext.DrawLine(gridPen, ToScreen(positions[i]), ToScreen(positions[i + 1]));
            if (i + columns < positions.Length)
                drawingContext.DrawLine(gridPen, ToScreen(positions[i]), ToScreen(positions[i + columns]));
        }
    }

    private void DrawHandles(DrawingContext drawingContext)
    {
        for (int i = 0; i < positions.Length && i < viewModel!.Items.Count; i++)
        {
            var item = viewModel.Items[i];
            if (!item.IsSelected) continue;
            // For each available handle of a selected point, a line runs from the point to the
            // handle. Custom handles are filled with the highlight colour and automatic ones with
            // white.
            foreach (var direction in Enum.GetValues<GradientMeshHandleDirection>())
            {
                if (!viewModel.IsHandleAvailable(item, direction)) continue;
                var handle = ToScreen(viewModel.GetHandlePosition(item, direction));
                drawingContext.DrawLine(handlePen, ToScreen(positions[i]), handle);
                drawingContext.DrawEllipse(item.Model.IsHandleCustom(direction) ? handlePen.Brush : Brushes.White, handlePen, handle, HandleRadius, HandleRadius);
            }
        }
    }

    private void DrawPoints(DrawingContext drawingContext)
    {
        // positions and Items can differ in length between a structural change and the next
        // render, so only indices present in both are drawn.
        for (int i = 0; i < positions.Length && i < viewModel!.Items.Count; i++)
        {
            var item = viewModel.Items[i];
            drawingContext.DrawEllipse(item.Brush, item.IsSelected ? selectedPointPen : pointPen, ToScreen(positions[i]), PointRadius, PointRadius);
        }
    }

    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        Focus();
        if (viewModel is null) return;
        var position = e.GetPosition(this);
        lastMousePosition = position;
        // Handles are tested before points, so a handle lying over a point takes the click.
        // FindHandle only considers handles of selected points.
        if (FindHandle(position) is { } handle)
        {
            viewModel.BeginHandleDrag(handle.Item, handle.Direction);
            isDraggingHandle = true;
            CaptureMouse();
        }
        else if (FindPoint(position) is { } point)
        {
            var modifiers = Keyboard.Modifiers;
            viewModel.SelectPoint(point, modifiers.HasFlag(ModifierKeys.Control), modifiers.HasFlag(ModifierKeys.Shift));
            // A Ctrl-click can toggle the point off; a drag starts only on a selected point.
            if (point.IsSelected)
            {
                draggingPoint = point;
                viewModel.BeginPointDrag(point);
                CaptureMouse();
            }
        }
        else
        {
            // A click on empty space clears the selection and starts no drag.
            viewModel.ClearSelection();
        }
        e.Handled = true;
    }

    /// <summary>
    /// A right click on a custom handle puts it back to automatic.
    /// </summary>
    private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Only handles react to the right button; points ignore it.
        if (viewModel is null || FindHandle(e.GetPosition(this)) is not { } handle) return;
        viewModel.ResetHandle(handle.Item, handle.Direction);
        e.Handled = true;
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        var position = e.GetPosition(this);
        if (viewModel is null) return;
        // Screen delta in logical units; the floor keeps a collapsed scale from dividing by zero.
        double s = Math.Max(0.0001, scale);
        var delta = new Vector2((float)((position.X - lastMousePosition.X) / s), (float)((position.Y - lastMousePosition.Y) / s));
        if (isDraggingHandle) viewModel.DragHandle(delta);
        else if (draggingPoint is not null) viewModel.DragSelectedPoint(delta);
        else Cursor = FindPoint(position) is null && FindHandle(position) is null ? Cursors.Arrow : Cursors.SizeAll;
        // The last position is updated after every move, so each delta covers only the latest
        // step.
        lastMousePosition = position;
    }

    /// <summary>
    /// OnDataContextChanged passes the old view model here, so a drag under way ends on the model
    /// it started on before the field is replaced.
    /// </summary>
    private void EndInteraction(GradientMeshEditorViewModel? interactionViewModel = null)
    {
        var target = interactionViewModel ?? viewModel;
        if (isDraggingHandle) target?.EndHandleDrag();
        if (draggingPoint is not null) target?.EndPointDrag();
        isDraggingHandle = false;
        draggingPoint = null;
        // Releasing capture raises LostMouseCapture, which calls back here with both flags
        // already cleared, so no End call is repeated.
        if (IsMouseCaptured) ReleaseMouseCapture();
        InvalidateVisual();
    }

    private GradientMeshEditorPointViewModel? FindPoint(Point mouse)
    {
        if (viewModel is null) return null;
        int nearest = -1;
        // The hit radius is 7 + 5 = 12 pixels. The nearest point inside it wins, and on a tie the
        // strict comparison keeps the lower index.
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

    private (GradientMeshEditorPointViewModel Item, GradientMeshHandleDirection Direction)? FindHandle(Point mouse)
    {
        if (viewModel is null) return null;
        // The first matching handle is returned, in the order of Items and then of the direction
        // enum.
        foreach (var item in viewModel.Items.Where(item => item.IsSelected))
        {
            foreach (var direction in Enum.GetValues<GradientMeshHandleDirection>())
            {
                if (viewModel.IsHandleAvailable(item, direction) && (ToScreen(viewModel.GetHandlePosition(item, direction)) - mouse).Length < HandleRadius + 4)
                    return (item, direction);
            }
        }
        return null;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (viewModel is not null)
        {
            // The old view model's drag is ended and its handler removed, so it no longer triggers
            // redraws of this canvas.
            EndInteraction(viewModel);
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
        // A DataContext that is not a GradientMeshEditorViewModel leaves the field null, and the
        // render then draws only the background.
        viewModel = e.NewValue as GradientMeshEditorViewModel;
        if (viewModel is not null) viewModel.PropertyChanged += OnViewModelPropertyChanged;
        InvalidateVisual();
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(GradientMeshEditorViewModel.CanvasRevision) or nameof(GradientMeshEditorViewModel.Items) or nameof(GradientMeshEditorViewModel.SelectedItem))
            InvalidateVisual();
    }

    /// <summary>
    /// The origin of the mesh area is the centre of the control. ToLogical is its inverse.
    /// </summary>
    private Point ToScreen(Vector2 point) => new(point.X * scale + ActualWidth / 2, point.Y * scale + ActualHeight / 2);

    private Vector2 ToLogical(Point point)
    {
        // This inverts ToScreen, with the same floor on scale as OnMouseMove to avoid dividing by
        // zero.
        double s = Math.Max(0.0001, scale);
        return new((float)((point.X - ActualWidth / 2) / s), (float)((point.Y - ActualHeight / 2) / s));
    }

    private static Pen CreatePen(Color color, double thickness)
    {
        var brush = new SolidColorBrush(color);
        brush.Freeze();
        var pen = new Pen(brush, thickness);
        pen.Freeze();
        return pen;
    }
}
