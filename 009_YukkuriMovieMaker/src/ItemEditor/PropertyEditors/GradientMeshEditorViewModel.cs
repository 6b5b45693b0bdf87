/*
 * Edits the grid of gradient mesh points held by a GradientMeshBrushParameter. It mirrors
 * parameter.Points into point view models and tracks a multi-point selection with an anchor.
 * Canvas drags become offsets added to every keyframe of the point or handle animations. Row and
 * column inserts and removals go through InvokeEdit, which runs RebuildGrid between BeginEdit and
 * EndEdit and then rebuilds Items with UpdateItems. Change notifications from the parameter and
 * its size animations either rebuild Items or bump CanvasRevision for a redraw. Position reads use
 * the time from GetAnimationTime, so they follow whatever SetEditorInfo last supplied.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Numerics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

internal class GradientMeshEditorViewModel : Bindable, IDisposable, IEditorInfoProvider
{
    /// <summary>
    /// Listeners use these to group changes into one edit. Drag methods raise BeginEdit when the
    /// drag starts (or, for handles, on the first movement) and EndEdit from the matching End
    /// method.
    /// </summary>
    public event EventHandler? BeginEdit;
    public event EventHandler? EndEdit;

    private readonly GradientMeshBrushParameter parameter;
    /// <summary>
    /// True only while InvokeEdit runs a rebuild. OnParameterPropertyChanged then ignores the
    /// parameter's notifications, so Items is rebuilt once, after Points and both counts are
    /// consistent.
    /// </summary>
    private bool isEditingStructure;
    /// <summary>
    /// The first point created during RebuildGrid. UpdateItems selects it alone. InvokeEdit clears
    /// it before the rebuild and UpdateItems clears it afterwards.
    /// </summary>
    private GradientMeshPoint? selectionAfterStructureEdit;
    /// <summary>
    /// Model of the fixed corner for rectangular extend-selection in SelectPoint. It is kept as a
    /// model, not a view model, so it can be found again after Items is rebuilt.
    /// </summary>
    private GradientMeshPoint? selectionAnchor;
    /// <summary>
    /// Set while points are moved in a batch. OnItemPropertyChanged then skips per-point
    /// PositionRevision redraws, and the caller invalidates the canvas once at the end.
    /// </summary>
    private bool isMovingPoints;
    private GradientMeshPoint? draggingHandlePoint;
    private GradientMeshHandleDirection? draggingHandleDirection;
    /// <summary>
    /// Whether BeginEdit has already been raised for the current handle drag. It stays false until
    /// the first non-zero delta, so a click without movement produces no edit.
    /// </summary>
    private bool isHandleDragEditing;
    /// <summary>
    /// Keyframe values of Width and Height that currently have this handler attached. They are kept
    /// so the handler can be detached when the keyframe lists change, or on Dispose.
    /// </summary>
    private ImmutableList<AnimationValue> subscribedSizeAnimationValues = [];

    public ImmutableList<GradientMeshEditorPointViewModel> Items
    {
        get => items;
        private set => Set(ref items, value);
    }
    private ImmutableList<GradientMeshEditorPointViewModel> items = [];
    public GradientMeshEditorPointViewModel? SelectedItem
    {
        get => selectedItem;
        private set
        {
            // Returning early on an unchanged value avoids redundant text notifications and
            // command requeries.
            if (selectedItem == value) return;
            Set(ref selectedItem, value);
            OnPropertyChanged(nameof(SelectedPositionText));
            // Every command's CanExecute depends on SelectedItem, so WPF is asked to re-evaluate
            // them.
            CommandManager.InvalidateRequerySuggested();
        }
    }
    public int HorizontalCount => parameter.HorizontalCount;
    public int VerticalCount => parameter.VerticalCount;
    public bool ExtendOutside => parameter.ExtendOutside;
    public string MeshSizeText => $"{HorizontalCount} × {VerticalCount}";
    public string SelectedPositionText
    {
        get
        {
            int index = SelectedItem is null ? -1 : Items.IndexOf(SelectedItem);
            // 1-based (column, row) of the primary selection. For example, HorizontalCount 3 and
            // index 4 give "(2, 2)". The text is empty when nothing is selected or the item is no
            // longer in Items.
            return index >= 0 && HorizontalCount >= 1 ? $"({index % HorizontalCount + 1}, {index / HorizontalCount + 1})" : string.Empty;
        }
    }
    /// <summary>
    /// A counter bumped by InvalidateCanvas. Its only purpose is to change, so a bound view knows
    /// to redraw.
    /// </summary>
    public int CanvasRevision
    {
        get => canvasRevision;
        private set => Set(ref canvasRevision, value);
    }
    private GradientMeshEditorPointViewModel? selectedItem;
    private int canvasRevision;
    private IEditorInfo? editorInfo;
    public ICommand AddRowCommand { get; }
    public ICommand RemoveRowCommand { get; }
    public ICommand AddColumnCommand { get; }
    public ICommand RemoveColumnCommand { get; }
    public ICommand ResetSelectedPointCommand { get; }
    public ICommand OnBeginEditPointCommand { get; }
    public ICommand OnEndEditPointCommand { get; }
    public IEditorInfo? EditorInfo { get => editorInfo; private set => Set(ref editorInfo, value); }
    public GradientMeshEditorViewModel(ItemProperty[] itemProperties)
    {
        // Assumes the first property's owner is a GradientMeshBrushParameter; the cast throws
        // otherwise. Width and Height are watched separately so keyframe edits also trigger
        // redraws.
        parameter = (GradientMeshBrushParameter)itemProperties[0].PropertyOwner;
        parameter.PropertyChanged += OnParameterPropertyChanged;
        parameter.Width.PropertyChanged += OnSizeAnimationPropertyChanged;
        parameter.Height.PropertyChanged += OnSizeAnimationPropertyChanged;
        SubscribeSizeAnimationValues();
        // Add commands insert after the selected row or column. The int.MaxValue checks keep the
        // count from overflowing. Remove commands require more than two so the grid never drops
        // below 2×2.
        AddRowCommand = new ActionCommand(_ => IsGridValid() && SelectedItem is not null && parameter.VerticalCount < int.MaxValue, _ => InsertRow(GetSelectedRow() + 1));
        RemoveRowCommand = new ActionCommand(_ => IsGridValid() && parameter.VerticalCount > 2 && SelectedItem is not null, _ => RemoveSelectedRow());
        AddColumnCommand = new ActionCommand(_ => IsGridValid() && SelectedItem is not null && parameter.HorizontalCount < int.MaxValue, _ => InsertColumn(GetSelectedColumn() + 1));
        RemoveColumnCommand = new ActionCommand(_ => IsGridValid() && parameter.HorizontalCount > 2 && SelectedItem is not null, _ => RemoveSelectedColumn());
        ResetSelectedPointCommand = new ActionCommand(_ => SelectedItem is not null, _ => ResetSelectedPoint());
        // These raise the edit events unconditionally, for point edits made directly by the view.
        OnBeginEditPointCommand = new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
        OnEndEditPointCommand = new ActionCommand(_ => true, _ => EndEdit?.Invoke(this, EventArgs.Empty));
        UpdateItems();
    }
    internal System.Numerics.Vector2[] GetPointPositions()
    {
        var (frame, length, fps) = GetAnimationTime();
        return parameter.GetLogicalPointPositions(frame, length, fps);
    }
    internal System.Numerics.Vector2 GetMeshAreaSize()
    {
        var (frame, length, fps) = GetAnimationTime();
        return new((float)parameter.Width.GetValue(frame, length, fps), (float)parameter.Height.GetValue(frame, length, fps));
    }
    /// <summary>
    /// An empty snapshot array yields no patches instead of being passed to the builder.
    /// </summary>
    internal GradientMeshPatch[] GetGradientMeshPatches()
    {
        var snaps = GetPointSnapshots();
        return snaps.Length == 0
            ? []
            : GradientMeshPatchBuilder.Build(HorizontalCount, VerticalCount, snaps);
    }
    /// <summary>
    /// The four margins go to BuildExtended for meshes that extend outside the area.
    /// </summary>
    internal GradientMeshPatch[] GetExtendedGradientMeshPatches(float left, float top, float right, float bottom)
    {
        var snaps = GetPointSnapshots();
        return snaps.Length == 0
            ? []
            : GradientMeshPatchBuilder.BuildExtended(HorizontalCount, VerticalCount, snaps, left, top, right, bottom);
    }
    internal GradientMeshPointSnapshot[] GetPointSnapshots()
    {
        var (frame, length, fps) = GetAnimationTime();
        return parameter.GetLogicalPointSnapshots(frame, length, fps);
    }
    internal bool IsHandleAvailable(GradientMeshEditorPointViewModel item, GradientMeshHandleDirection direction)
    {
        int index = Items.IndexOf(item);
        // Handles exist only toward a neighbouring point, and only on a consistent grid. The long
        // cast keeps the product of the counts from overflowing.
        if (index < 0 || HorizontalCount < 2 || VerticalCount < 2 || Items.Count != (long)HorizontalCount * VerticalCount) return false;
        // For example, on a 3×2 grid index 2 is x=2, y=0: Left and Down are available, Right and
        // Up are not.
        int x = index % HorizontalCount;
        int y = index / HorizontalCount;
        return direction switch
        {
            GradientMeshHandleDirection.Left => x > 0,
            GradientMeshHandleDirection.Right => x < HorizontalCount - 1,
            GradientMeshHandleDirection.Up => y > 0,
            GradientMeshHandleDirection.Down => y < VerticalCount - 1,
            _ => false
        };
    }
    internal System.Numerics.Vector2 GetHandlePosition(GradientMeshEditorPointViewModel item, GradientMeshHandleDirection direction)
    {
        int index = Items.IndexOf(item);
        var snapshots = GetPointSnapshots();
        // Returns the zero vector when the item is gone or the snapshots no longer match Items one
        // to one.
        if (index < 0 || snapshots.Length != Items.Count) return default;
        return GradientMeshPatchBuilder.GetHandlePosition(HorizontalCount, VerticalCount, snapshots, index % HorizontalCount, index / HorizontalCount, direction);
    }
    /// <summary>
    /// Toggle flips one point. Extend selects the rectangle of cells between the anchor and item.
    /// Otherwise an unselected point becomes the only selection, while clicking an already selected
    /// point just makes it primary and keeps the multi-selection.
    /// </summary>
    internal void SelectPoint(GradientMeshEditorPointViewModel item, bool toggle, bool extend)
    {
        if (!Items.Contains(item)) return;
        if (toggle)
        {
            SetSelected(item, !item.IsSelected);
            // When the anchor itself is deselected, the anchor moves to the first point that is
            // still selected, or becomes null.
            if (item.IsSelected && selectionAnchor is null) selectionAnchor = item.Model;
            else if (!item.IsSelected && selectionAnchor == item.Model) selectionAnchor = Items.FirstOrDefault(candidate => candidate.IsSelected)?.Model;
            SelectedItem = item.IsSelected ? item : Items.FirstOrDefault(candidate => candidate.IsSelected);
        }
        else if (extend)
        {
            // Falls back to any selected point, then to item itself, in which case only item is
            // selected.
            var anchor = Items.FirstOrDefault(candidate => candidate.Model == selectionAnchor && candidate.IsSelected)
                ?? Items.FirstOrDefault(candidate => candidate.IsSelected)
                ?? item;
            int anchorIndex = Items.IndexOf(anchor);
            int currentIndex = Items.IndexOf(item);
            // For example, with HorizontalCount 4, anchor index 1 (x1, y0) and item index 10 (x2,
            // y2) select x 1..2 and y 0..2, which is six points.
            int minX = Math.Min(anchorIndex % HorizontalCount, currentIndex % HorizontalCount);
            int maxX = Math.Max(anchorIndex % HorizontalCount, currentIndex % HorizontalCount);
            int minY = Math.Min(anchorIndex / HorizontalCount, currentIndex / HorizontalCount);
            int maxY = Math.Max(anchorIndex / HorizontalCount, currentIndex / HorizontalCount);
            ReplaceSelection(Items.Where((_, index) => { int x = index % HorizontalCount, y = index / HorizontalCount; return minX <= x && x <= maxX && minY <= y && y <= maxY; }));
            selectionAnchor = anchor.Model;
            SelectedItem = item;
        }
        else if (!item.IsSelected)
        {
            SelectOnly(item);
        }
        else
        {
            SelectedItem = item;
        }
        InvalidateCanvas();
    }
    internal void ReplaceSelection(IEnumerable<GradientMeshEditorPointViewModel> targets)
    {
        // Targets outside Items are dropped and duplicates removed. The last target becomes
        // primary and the first becomes the anchor. An empty sequence clears both.
        var selected = targets.Where(Items.Contains).Distinct().ToArray();
        var selectedSet = selected.ToHashSet();
        foreach (var item in Items) SetSelected(item, selectedSet.Contains(item));
        SelectedItem = selected.LastOrDefault();
        selectionAnchor = selected.FirstOrDefault()?.Model;
        InvalidateCanvas();
    }
    internal void ClearSelection()
    {
        foreach (var item in Items) SetSelected(item, false);
        SelectedItem = null;
        selectionAnchor = null;
        InvalidateCanvas();
    }
    /// <summary>
    /// Does not itself invalidate the canvas; SelectPoint and UpdateItems do that after calling it.
    /// </summary>
    private void SelectOnly(GradientMeshEditorPointViewModel item)
    {
        foreach (var point in Items) SetSelected(point, point == item);
        SelectedItem = item;
        selectionAnchor = item.Model;
    }
    /// <summary>
    /// Writes the flag to the model too, so UpdateItems can restore the selection after it
    /// recreates the view models.
    /// </summary>
    private static void SetSelected(GradientMeshEditorPointViewModel item, bool value)
    {
        item.IsSelected = value;
        item.Model.IsSelected = value;
    }
    internal void BeginPointDrag(GradientMeshEditorPointViewModel item)
    {
        // Pressing an unselected point drags it alone; pressing a selected point drags the whole
        // selection.
        if (!item.IsSelected) SelectOnly(item);
        SelectedItem = item;
        BeginEdit?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// The delta is in logical mesh units. MovePoint converts it into animation units for each
    /// selected point.
    /// </summary>
    internal void DragSelectedPoint(System.Numerics.Vector2 delta)
    {
        if (!Items.Any(item => item.IsSelected)) return;
        isMovingPoints = true;
        try { foreach (var item in Items.Where(item => item.IsSelected)) MovePoint(item.Model, delta); }
        finally { isMovingPoints = false; }
        InvalidateCanvas();
    }
    internal void EndPointDrag() => EndEdit?.Invoke(this, EventArgs.Empty);
    internal void BeginHandleDrag(GradientMeshEditorPointViewModel item, GradientMeshHandleDirection direction)
    {
        // Only records which handle is dragged. The edit begins in DragHandle once there is
        // movement.
        if (!Items.Contains(item) || !item.IsSelected || !IsHandleAvailable(item, direction)) return;
        SelectedItem = item;
        draggingHandlePoint = item.Model;
        draggingHandleDirection = direction;
        isHandleDragEditing = false;
    }
    internal void DragHandle(System.Numerics.Vector2 delta)
    {
        if (draggingHandlePoint is not { } point || draggingHandleDirection is not { } direction) return;
        var (frame, length, fps) = GetAnimationTime();
        var scale = parameter.GetPointOffsetScale(frame, length, fps);
        var (xAnimation, yAnimation) = point.GetHandleAnimations(direction);
        // A zero delta returns before BeginEdit, so holding still raises no edit events.
        if (delta == System.Numerics.Vector2.Zero) return;
        isMovingPoints = true;
        try
        {
            if (!isHandleDragEditing)
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);
                isHandleDragEditing = true;
                // A handle that is not yet custom is first seeded so its animation reproduces the
                // automatic position currently drawn. Only then is the flag set, so the handle
                // does not jump when it becomes custom.
                if (!point.IsHandleCustom(direction))
                {
                    var item = Items.First(candidate => candidate.Model == point);
                    var rendered = GetHandlePosition(item, direction);
                    var positions = GetPointPositions();
                    // Handle offset from its own point in logical units. Adding current/scale
                    // minus the present value leaves the animation equal to current/scale at this
                    // frame. For example, scale.X 2, current.X 10 and value 1 add 4, giving 5.
                    var current = rendered - positions[Items.IndexOf(item)];
                    if (scale.X > 0) xAnimation.AddToEachValues(current.X / scale.X - xAnimation.GetValue(frame, length, fps));
                    if (scale.Y > 0) yAnimation.AddToEachValues(current.Y / scale.Y - yAnimation.GetValue(frame, length, fps));
                    point.SetHandleCustom(direction, true);
                }
            }
            // Every keyframe shifts by the same amount, so animated handles move uniformly. An
            // axis with non-positive scale is left unchanged.
            if (scale.X > 0) xAnimation.AddToEachValues(delta.X / scale.X);
            if (scale.Y > 0) yAnimation.AddToEachValues(delta.Y / scale.Y);
        }
        finally { isMovingPoints = false; }
        InvalidateCanvas();
    }
    internal void EndHandleDrag()
    {
        // EndEdit is raised only if DragHandle actually raised BeginEdit.
        if (draggingHandlePoint is null) return;
        draggingHandlePoint = null;
        draggingHandleDirection = null;
        if (isHandleDragEditing)
        {
            isHandleDragEditing = false;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
    internal void ResetHandle(GradientMeshEditorPointViewModel item, GradientMeshHandleDirection direction)
    {
        // Clearing the custom flag returns the handle to its automatic position. Handles that are
        // not custom are left alone and raise no events.
        if (!Items.Contains(item) || !item.Model.IsHandleCustom(direction)) return;
        BeginEdit?.Invoke(this, EventArgs.Empty);
        try { item.Model.SetHandleCustom(direction, false); InvalidateCanvas(); }
        finally { EndEdit?.Invoke(this, EventArgs.Empty); }
    }
    /// <summary>
    /// Together with DragRow, DragColumn and EndGridLineDrag, this brackets dragging a whole grid
    /// line.
    /// </summary>
    internal void BeginGridLineDrag() => BeginEdit?.Invoke(this, EventArgs.Empty);
    internal void DragRow(int row, System.Numerics.Vector2 delta)
    {
        if (!IsGridValid() || row < 0 || row >= VerticalCount) return;
        isMovingPoints = true;
        // Row r holds the points r*HorizontalCount through r*HorizontalCount+HorizontalCount-1 in
        // row-major order.
        try { for (int column = 0; column < HorizontalCount; column++) MovePoint(parameter.Points[row * HorizontalCount + column], delta); }
        finally { isMovingPoints = false; }
        InvalidateCanvas();
    }
    internal void DragColumn(int column, System.Numerics.Vector2 delta)
    {
        if (!IsGridValid() || column < 0 || column >= HorizontalCount) return;
        isMovingPoints = true;
        // Column c takes every HorizontalCount-th point starting at index c.
        try { for (int row = 0; row < VerticalCount; row++) MovePoint(parameter.Points[row * HorizontalCount + column], delta); }
        finally { isMovingPoints = false; }
        InvalidateCanvas();
    }
    internal void EndGridLineDrag() => EndEdit?.Invoke(this, EventArgs.Empty);
    /// <summary>
    /// Dividing by the offset scale turns a logical delta into animation units. It is added to
    /// every keyframe, shifting the whole animated path. An axis whose scale is not positive stays
    /// put.
    /// </summary>
    private void MovePoint(GradientMeshPoint point, System.Numerics.Vector2 delta)
    {
        var (frame, length, fps) = GetAnimationTime();
        var scale = parameter.GetPointOffsetScale(frame, length, fps);
        if (scale.X > 0) point.X.AddToEachValues(delta.X / scale.X);
        if (scale.Y > 0) point.Y.AddToEachValues(delta.Y / scale.Y);
    }
    /// <summary>
    /// row is the new row's index in the enlarged grid, 0 through VerticalCount inclusive. A
    /// non-negative operation tells RebuildGrid to insert there, with ratio placing the row between
    /// its neighbours.
    /// </summary>
    internal void InsertRow(int row, float ratio = 0.5f)
    {
        if (!IsGridValid() || row < 0 || row > parameter.VerticalCount || parameter.VerticalCount == int.MaxValue) return;
        ratio = Math.Clamp(ratio, 0, 1);
        InvokeEdit(() => RebuildGrid(parameter.HorizontalCount, parameter.VerticalCount + 1, null, row, ratio));
    }
    internal void InsertColumn(int column, float ratio = 0.5f)
    {
        if (!IsGridValid() || column < 0 || column > parameter.HorizontalCount || parameter.HorizontalCount == int.MaxValue) return;
        ratio = Math.Clamp(ratio, 0, 1);
        InvokeEdit(() => RebuildGrid(parameter.HorizontalCount + 1, parameter.VerticalCount, column, null, ratio));
    }
    internal void RemoveRow(int row)
    {
        if (!IsGridValid() || parameter.VerticalCount <= 2 || row < 0 || row >= parameter.VerticalCount) return;
        // The bitwise complement marks a removal: row 1 becomes -2, which MapNewIndexToOld reads
        // as "drop old index 1".
        InvokeEdit(() => RebuildGrid(parameter.HorizontalCount, parameter.VerticalCount - 1, null, ~row, 0.5f));
    }
    internal void RemoveColumn(int column)
    {
        if (!IsGridValid() || parameter.HorizontalCount <= 2 || column < 0 || column >= parameter.HorizontalCount) return;
        InvokeEdit(() => RebuildGrid(parameter.HorizontalCount - 1, parameter.VerticalCount, ~column, null, 0.5f));
    }
    private int GetSelectedRow()
    {
        int index = SelectedItem is null ? -1 : Items.IndexOf(SelectedItem);
        // Without a selection this falls back to the last row, so Add appends a row and Remove
        // drops the last one.
        return index >= 0 ? index / parameter.HorizontalCount : parameter.VerticalCount - 1;
    }
    private int GetSelectedColumn()
    {
        int index = SelectedItem is null ? -1 : Items.IndexOf(SelectedItem);
        return index >= 0 ? index % parameter.HorizontalCount : parameter.HorizontalCount - 1;
    }
    /// <summary>
    /// The grid must be at least 2×2 and hold exactly one point per cell. The long cast avoids
    /// overflow in the product.
    /// </summary>
    private bool IsGridValid() => parameter.HorizontalCount >= 2 && parameter.VerticalCount >= 2 && parameter.Points.Count == (long)parameter.HorizontalCount * parameter.VerticalCount;
    private void RemoveSelectedRow()
    {
        if (parameter.VerticalCount <= 2) return;
        int row = GetSelectedRow();
        RemoveRow(row);
    }
    private void RemoveSelectedColumn()
    {
        if (parameter.HorizontalCount <= 2) return;
        int column = GetSelectedColumn();
        RemoveColumn(column);
    }
    /// <summary>
    /// Zeroes every X and Y keyframe of the primary point only. Zero offset is the evenly spaced
    /// base position that RebuildGrid measures against.
    /// </summary>
    private void ResetSelectedPoint()
    {
        if (SelectedItem is null) return;
        BeginEdit?.Invoke(this, EventArgs.Empty);
        try
        {
            foreach (var value in SelectedItem.Model.X.Values) value.Value = 0;
            foreach (var value in SelectedItem.Model.Y.Values) value.Value = 0;
            InvalidateCanvas();
        }
        finally { EndEdit?.Invoke(this, EventArgs.Empty); }
    }
    /// <summary>
    /// Captures old positions, snapshots and patches at the current frame before changing anything.
    /// Surviving cells reuse their point objects; inserted cells get a new point with an
    /// interpolated colour. Each point's offsets are then shifted so its logical position at this
    /// frame stays where it was (or lands on the interpolated spot) relative to its new evenly
    /// spaced base. Points are assigned before both counts.
    /// </summary>
    private void RebuildGrid(int newHorizontalCount, int newVerticalCount, int? columnOperation, int? rowOperation, float insertionRatio = 0.5f)
    {
        int oldHorizontalCount = parameter.HorizontalCount;
        int oldVerticalCount = parameter.VerticalCount;
        var oldPoints = parameter.Points;
        var oldPositions = GetPointPositions();
        var oldSnapshots = GetPointSnapshots();
        var oldPatches = GradientMeshPatchBuilder.Build(oldHorizontalCount, oldVerticalCount, oldSnapshots);
        (long frame, long length, int fps) = GetAnimationTime();
        double width = parameter.Width.GetValue(frame, length, fps), height = parameter.Height.GetValue(frame, length, fps);
        var offsetScale = parameter.GetPointOffsetScale(width, height);
        var builder = ImmutableList.CreateBuilder<GradientMeshPoint>();
        for (int y = 0; y < newVerticalCount; y++)
        {
            for (int x = 0; x < newHorizontalCount; x++)
            {
                int oldX = MapNewIndexToOld(x, columnOperation);
                int oldY = MapNewIndexToOld(y, rowOperation);
                GradientMeshPoint point; Vector2 logicalPosition;
                if (oldX >= 0 && oldY >= 0)
                {
                    point = oldPoints[oldY * oldHorizontalCount + oldX];
                    logicalPosition = oldPositions[oldY * oldHorizontalCount + oldX];
                }
                else
                {
                    // Each tuple is (old index before, old index after, ratio). An axis that was
                    // not inserted contributes its own index twice with ratio 0.
                    var horizontalInterpolation = oldX < 0 ? GetInterpolation(x, columnOperation!.Value, oldHorizontalCount, insertionRatio) : (oldX, oldX, 0f);
                    var verticalInterpolation = oldY < 0 ? GetInterpolation(y, rowOperation!.Value, oldVerticalCount, insertionRatio) : (oldY, oldY, 0f);
                    var p0 = oldPoints[verticalInterpolation.Item1 * oldHorizontalCount + horizontalInterpolation.Item1];
                    var p1 = oldPoints[verticalInterpolation.Item2 * oldHorizontalCount + horizontalInterpolation.Item2];
                    // Only one axis is inserted per call and the other contributes 0, so the
                    // maximum is the inserting axis's ratio.
                    float ratio = Math.Max(horizontalInterpolation.Item3, verticalInterpolation.Item3);
                    point = new(InterpolateColor(p0.Color, p1.Color, ratio));
                    // For an insert strictly between two old columns, the position is evaluated on
                    // the old patch spanning them. The last old row uses the patch above it at
                    // yRatio 1; for example, with three old rows, oldY 2 gives patch row 1 and
                    // yRatio 1.
                    if (oldX < 0 && columnOperation is > 0 and < int.MaxValue && columnOperation.Value < oldHorizontalCount)
                    {
                        int row = Math.Min(oldY, oldVerticalCount - 2);
                        float yRatio = oldY == oldVerticalCount - 1 ? 1 : 0;
                        logicalPosition = GradientMeshPatchBuilder.Evaluate(oldPatches[row * (oldHorizontalCount - 1) + columnOperation.Value - 1], insertionRatio, yRatio);
                    }
                    else if (oldY < 0 && rowOperation is > 0 and < int.MaxValue && rowOperation.Value < oldVerticalCount)
                    {
                        int column = Math.Min(oldX, oldHorizontalCount - 2);
                        float xRatio = oldX == oldHorizontalCount - 1 ? 1 : 0;
                        logicalPosition = GradientMeshPatchBuilder.Evaluate(oldPatches[(rowOperation.Value - 1) * (oldHorizontalCount - 1) + column], xRatio, insertionRatio);
                    }
                    else
                    {
                        // Reached for inserts at index 0 or at the end. Both indices then name the
                        // same edge point, so the new point starts on the edge point's position.
                        var p0Position = oldPositions[verticalInterpolation.Item1 * oldHorizontalCount + horizontalInterpolation.Item1];
                        var p1Position = oldPositions[verticalInterpolation.Item2 * oldHorizontalCount + horizontalInterpolation.Item2];
                        logicalPosition = Vector2.Lerp(p0Position, p1Position, ratio);
                    }
                    // Only the first point created is kept, for UpdateItems to select.
                    selectionAfterStructureEdit ??= point;
                }
                // Evenly spaced base centred on the origin. For example, width 100 and three
                // columns give -50, 0 and 50. Callers keep both new counts at 2 or more, so the
                // divisor is never zero.
                var desiredPosition = new Vector2((float)(-width / 2 + width * x / (newHorizontalCount - 1)), (float)(-height / 2 + height * y / (newVerticalCount - 1)));
                var currentOffset = new Vector2((float)point.X.GetValue(frame, length, fps) * offsetScale.X, (float)point.Y.GetValue(frame, length, fps) * offsetScale.Y);
                // The change needed so that base plus scaled offset equals logicalPosition at the
                // current frame.
                var moveDelta = logicalPosition - desiredPosition - currentOffset;
                if (offsetScale.X > 0) point.X.AddToEachValues(moveDelta.X / offsetScale.X);
                if (offsetScale.Y > 0) point.Y.AddToEachValues(moveDelta.Y / offsetScale.Y);
                builder.Add(point);
            }
        }
        parameter.Points = builder.ToImmutable();
        parameter.HorizontalCount = newHorizontalCount;
        parameter.VerticalCount = newVerticalCount;
    }
    /// <summary>
    /// A null operation leaves the axis unchanged. Non-negative means insert: that index returns -1
    /// and later ones shift down. Negative is the complement of a removed index; for example,
    /// removing 1 maps new 0 to 0 and new 1 to 2.
    /// </summary>
    private static int MapNewIndexToOld(int newIndex, int? operation)
    {
        if (operation is null) return newIndex;
        if (operation.Value >= 0)
        {
            if (newIndex == operation.Value) return -1;
            return newIndex < operation.Value ? newIndex : newIndex - 1;
        }
        int oldIndex = ~operation.Value;
        return newIndex < oldIndex ? newIndex : newIndex + 1;
    }
    private static (int, int, float) GetInterpolation(int newIndex, int insertedIndex, int oldCount, float ratio)
    {
        // Inserts at either edge copy the edge point with ratio 0; interior inserts blend the two
        // neighbours.
        if (insertedIndex == 0) return (0, 0, 0);
        if (insertedIndex == oldCount) return (oldCount - 1, oldCount - 1, 0);
        return (insertedIndex - 1, insertedIndex, Math.Clamp(ratio, 0, 1));
    }
    internal static System.Windows.Media.Color InterpolateColor(System.Windows.Media.Color a, System.Windows.Media.Color b, float t)
    {
        // Each channel is interpolated linearly and rounded. For example, alpha 0 to 255 at t 0.5
        // gives 127.5, which Math.Round turns into 128.
        return System.Windows.Media.Color.FromArgb((byte)Math.Round(a.A + (b.A - a.A) * t), (byte)Math.Round(a.R + (b.R - a.R) * t), (byte)Math.Round(a.G + (b.G - a.G) * t), (byte)Math.Round(a.B + (b.B - a.B) * t));
    }
    private void InvokeEdit(Action action)
    {
        BeginEdit?.Invoke(this, EventArgs.Empty);
        isEditingStructure = true;
        selectionAfterStructureEdit = null;
        // EndEdit is raised even if the action throws. UpdateItems runs only after a normal
        // return.
        try { action(); }
        finally
        {
            isEditingStructure = false;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
        UpdateItems();
    }
    private void UpdateItems()
    {
        // The point to keep as primary: a point created by the rebuild takes priority over the
        // previous primary selection.
        var oldSelectedModel = selectionAfterStructureEdit ?? SelectedItem?.Model;
        foreach (var item in Items)
        {
            item.PropertyChanged -= OnItemPropertyChanged;
            item.HandleCustomChanged -= OnHandleCustomChanged;
            item.Dispose();
        }
        // Old view models are unsubscribed and disposed before each point gets a fresh one, so the
        // handlers attach only to current items.
        Items = [.. parameter.Points.Select(point => new GradientMeshEditorPointViewModel(point))];
        foreach (var item in Items)
        {
            item.PropertyChanged += OnItemPropertyChanged;
            item.HandleCustomChanged += OnHandleCustomChanged;
        }
        OnPropertyChanged(nameof(HorizontalCount));
        OnPropertyChanged(nameof(VerticalCount));
        OnPropertyChanged(nameof(MeshSizeText));
        // The selection is restored from the model flags that SetSelected maintains.
        foreach (var item in Items) item.IsSelected = item.Model.IsSelected;
        if (selectionAfterStructureEdit is not null)
        {
            var selected = Items.FirstOrDefault(item => item.Model == selectionAfterStructureEdit);
            if (selected is not null) SelectOnly(selected);
        }
        // Prefers the previous primary point if it is still selected, then any selected point. If
        // nothing is selected, the first point becomes the sole selection; otherwise the anchor is
        // repaired when it is missing or no longer selected.
        var fallback = Items.FirstOrDefault(item => item.Model == oldSelectedModel && item.IsSelected) ?? Items.FirstOrDefault(item => item.IsSelected);
        SelectedItem = fallback;
        if (SelectedItem is null && Items.Count > 0) SelectOnly(Items[0]);
        else if (selectionAnchor is null || !Items.Any(item => item.Model == selectionAnchor && item.IsSelected)) selectionAnchor = Items.FirstOrDefault(item => item.IsSelected)?.Model;
        selectionAfterStructureEdit = null;
        InvalidateCanvas();
    }
    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Brush and selection changes always redraw. Position changes redraw only outside batched
        // moves, whose callers invalidate once.
        if (e.PropertyName is nameof(GradientMeshEditorPointViewModel.Brush) or nameof(GradientMeshEditorPointViewModel.IsSelected) || e.PropertyName == nameof(GradientMeshEditorPointViewModel.PositionRevision) && !isMovingPoints) InvalidateCanvas();
    }
    private void OnHandleCustomChanged(GradientMeshEditorPointViewModel item, GradientMeshHandleDirection direction)
    {
        // Acts only when a handle has just become custom, has initialization requested, and has
        // all-zero animations.
        if (!item.Model.IsHandleCustom(direction) || !item.Model.IsHandleInitializationRequested(direction)) return;
        var (xAnimation, yAnimation) = item.Model.GetHandleAnimations(direction);
        if (xAnimation.Values.Any(value => value.Value != 0) || yAnimation.Values.Any(value => value.Value != 0)) return;
        int index = Items.IndexOf(item);
        var snapshots = GetPointSnapshots();
        if (index < 0 || snapshots.Length != Items.Count) return;
        // Clearing this handle in the snapshot makes the builder compute its automatic position,
        // which the zero animations are then set to. The handle therefore stays visually in place.
        snapshots[index] = direction switch
        {
            GradientMeshHandleDirection.Left => snapshots[index] with { LeftHandle = null },
            GradientMeshHandleDirection.Right => snapshots[index] with { RightHandle = null },
            GradientMeshHandleDirection.Up => snapshots[index] with { UpHandle = null },
            GradientMeshHandleDirection.Down => snapshots[index] with { DownHandle = null },
            _ => snapshots[index]
        };
        var rendered = GradientMeshPatchBuilder.GetHandlePosition(HorizontalCount, VerticalCount, snapshots, index % HorizontalCount, index / HorizontalCount, direction);
        var current = rendered - snapshots[index].Position;
        var (frame, length, fps) = GetAnimationTime();
        var scale = parameter.GetPointOffsetScale(frame, length, fps);
        if (scale.X > 0) xAnimation.AddToEachValues(current.X / scale.X);
        if (scale.Y > 0) yAnimation.AddToEachValues(current.Y / scale.Y);
    }
    private void OnParameterPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Structural notifications raised inside InvokeEdit are ignored; UpdateItems runs once
        // after the rebuild.
        if (isEditingStructure) return;
        if (e.PropertyName is nameof(GradientMeshBrushParameter.Points) or nameof(GradientMeshBrushParameter.HorizontalCount) or nameof(GradientMeshBrushParameter.VerticalCount)) UpdateItems();
        else if (e.PropertyName is nameof(GradientMeshBrushParameter.Width) or nameof(GradientMeshBrushParameter.Height) or nameof(GradientMeshBrushParameter.CoordinateMode) or nameof(GradientMeshBrushParameter.ExtendOutside)) InvalidateCanvas();
    }
    private void OnSizeAnimationPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // When Width or Height gain or lose keyframes, the per-value handlers are reattached to
        // the new set.
        if (e.PropertyName is nameof(Animation.Values) or nameof(Animation.ActiveValues)) SubscribeSizeAnimationValues();
        InvalidateCanvas();
    }
    private void OnSizeAnimationValuePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AnimationValue.Value)) InvalidateCanvas();
    }
    private void SubscribeSizeAnimationValues()
    {
        foreach (var value in subscribedSizeAnimationValues) value.PropertyChanged -= OnSizeAnimationValuePropertyChanged;
        // Distinct stops a value shared by both animations from being subscribed twice.
        subscribedSizeAnimationValues = [.. parameter.Width.Values.Concat(parameter.Height.Values).Distinct()];
        foreach (var value in subscribedSizeAnimationValues) value.PropertyChanged += OnSizeAnimationValuePropertyChanged;
    }
    /// <summary>
    /// Without editor info, time defaults to frame 0, length 1 and 30 fps. Length and fps are
    /// clamped to at least 1.
    /// </summary>
    private (long Frame, long Length, int FPS) GetAnimationTime() =>
        (EditorInfo?.ItemPosition.Frame ?? 0, Math.Max(1, EditorInfo?.ItemDuration.Frame ?? 1), Math.Max(1, EditorInfo?.VideoInfo.FPS ?? 30));
    /// <summary>
    /// The selected item's index can change with the grid, so the position text is refreshed along
    /// with every redraw.
    /// </summary>
    private void InvalidateCanvas() { CanvasRevision++; OnPropertyChanged(nameof(SelectedPositionText)); }
    public void SetEditorInfo(IEditorInfo? info) { EditorInfo = info; InvalidateCanvas(); }
    public void Dispose()
    {
        // Detaches every handler attached in the constructor, SubscribeSizeAnimationValues and
        // UpdateItems, and disposes the point view models.
        parameter.PropertyChanged -= OnParameterPropertyChanged;
        parameter.Width.PropertyChanged -= OnSizeAnimationPropertyChanged;
        parameter.Height.PropertyChanged -= OnSizeAnimationPropertyChanged;
        foreach (var value in subscribedSizeAnimationValues) value.PropertyChanged -= OnSizeAnimationValuePropertyChanged;
        foreach (var item in Items)
        {
            item.PropertyChanged -= OnItemPropertyChanged;
            item.HandleCustomChanged -= OnHandleCustomChanged;
            item.Dispose();
        }
    }
}
