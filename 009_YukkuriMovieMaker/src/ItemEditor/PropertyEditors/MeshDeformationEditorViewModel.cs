/*
 * A view model for a grid of mesh deformation points stored row-major, where list index i is
 * column i % HorizontalCount and row i / HorizontalCount. It wraps each point of the first
 * property's effect in a point view model and rebuilds that list when the effect's points or
 * counts change. It tracks a primary SelectedItem alongside a multi-selection kept in each point's
 * IsSelected flag. Every edit is bracketed by InvokeBeginEdit, which snapshots the primary point,
 * and InvokeEndEdit, which spreads the detected change to the other selected points and then
 * copies the grid to the remaining properties. Row and column commands change a count and the
 * point list between the same begin/end pair.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Numerics;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    class MeshDeformationEditorViewModel : Bindable, IPropertyEditorControl2, IDisposable
    {
        private readonly DisposeCollector disposer = new DisposeCollector();

        /// <summary>
        /// Owner of the first item property; all reads and edits target it, and the other
        /// properties only receive copies in InvokeEndEdit.
        /// </summary>
        private readonly MeshDeformationEffect effect;
        private readonly ItemProperty[] itemProperties;

        public int HorizontalCount => effect.HorizontalCount;


        private ImmutableList<MeshDeformationEditorPointViewModel> items = ImmutableList.Create<MeshDeformationEditorPointViewModel>();
        public ImmutableList<MeshDeformationEditorPointViewModel> Items
        {
            get => items;
            private set
            {
                // The previous list is captured before Set replaces the field, so its view models
                // can be unhooked and disposed once the change is confirmed.
                var old = items;
                if (Set(ref items, value))
                {
                    foreach (var i in old)
                    {
                        i.PropertyChanged -= Item_PropertyChanged;
                        i.Dispose();
                    }
                }
            }
        }

        private MeshDeformationEditorPointViewModel? selectedItem;
        public MeshDeformationEditorPointViewModel? SelectedItem
        {
            get => selectedItem;
            // A non-null value is also marked selected, and its grid position is remembered so
            // UpdateItems can fall back to the same cell after a rebuild; for example, with
            // HorizontalCount 4, index 9 gives column 1 and row 2. Setting null keeps the last
            // remembered position.
            set
            {
                if (Set(ref selectedItem, value) && selectedItem != null)
                {
                    selectedItem.IsSelected = true;
                    var index = Items.IndexOf(SelectedItem);
                    selectedItemXIndex = index % this.effect.HorizontalCount;
                    selectedItemYIndex = index / this.effect.HorizontalCount;
                }
            }
        }


        /// <summary>
        /// One entry per row for HorizontalLines and one per column for VerticalLines; the values
        /// are just boxed indices for the view to enumerate.
        /// </summary>
        public object[] HorizontalLines => Enumerable.Range(0, effect.VerticalCount).Cast<object>().ToArray();
        public object[] VerticalLines => Enumerable.Range(0, effect.HorizontalCount).Cast<object>().ToArray();

        /// <summary>
        /// Click handler given to every point view model in UpdateItems, so it must exist before
        /// the first UpdateItems call.
        /// </summary>
        private readonly ICommand selectItem;

        public MessageBoxViewModel MessageBox { get; } = new MessageBoxViewModel();


        private ICommand[] addRowCommands = Array.Empty<ICommand>();
        public ICommand[] AddRowCommands { get => addRowCommands; set => Set(ref addRowCommands, value); }


        private ICommand[] addColumnCommands = Array.Empty<ICommand>();
        public ICommand[] AddColumnCommands { get => addColumnCommands; set => Set(ref addColumnCommands, value); }

        /// <summary>
        /// These counts equal the lengths of the add command arrays, one per gap between adjacent
        /// rows or columns.
        /// </summary>
        public int AddRowCommandsCount => effect.VerticalCount - 1;
        public int AddColumnCommandsCount => effect.HorizontalCount - 1;


        private ICommand[] removeRowCommands = Array.Empty<ICommand>();
        public ICommand[] RemoveRowCommands { get => removeRowCommands; set => Set(ref removeRowCommands, value); }


        private ICommand[] removeColumnCommands = Array.Empty<ICommand>();
        public ICommand[] RemoveColumnCommands { get => removeColumnCommands; set => Set(ref removeColumnCommands, value); }

        public ICommand OnBeginEditPointCommand { get; }
        public ICommand OnEndEditPointCommand { get; }

        public ICommand ResetCommand { get; }

        private MeshDeformationEditorPointsSync syncMode = MeshDeformationEditorPointsSync.Distance;
        public MeshDeformationEditorPointsSync SyncMode
        {
            get => syncMode;
            set => Set(ref syncMode, value);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        private IEditorInfo? editorInfo;
        public IEditorInfo? EditorInfo { get => editorInfo; private set => Set(ref editorInfo, value); }

        /// <summary>
        /// Snapshot of the primary point taken in InvokeBeginEdit and compared in InvokeEndEdit to
        /// find what the edit changed.
        /// </summary>
        AnimationType oldXAnimationType;
        double oldXSpan;

        AnimationType oldYAnimationType;
        double oldYSpan;

        double[] oldXValues;
        double[] oldYValues;
        public MeshDeformationEditorViewModel(ItemProperty[] itemProperties)
        {
            this.itemProperties = itemProperties;
            // Only the first property's owner is used as the edited effect; the owners of the
            // other properties are written through reflection in InvokeEndEdit.
            this.effect = (MeshDeformationEffect)itemProperties[0].PropertyOwner;
            effect.PropertyChanged += Effect_PropertyChanged;

            // These let the view bracket an edit of the primary point so the begin snapshot and
            // end propagation run around it.
            OnBeginEditPointCommand = new ActionCommand(_ => true, _ => InvokeBeginEdit());
            OnEndEditPointCommand = new ActionCommand(_ => true, _ => InvokeEndEdit());
            ResetCommand = new ActionCommand(_ => true, _ =>
            {
                // Defaults to Cancel, and any result other than OK leaves the points untouched.
                if (MessageBox.Show(Resources.Localization.Texts.MeshDeformationEffectEditorResetMessage, Resources.Localization.Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                {
                    return;
                }
                ResetAllPoints();
            });

            selectItem = new ActionCommand(_ => true, arg =>
            {
                if (arg is not MeshDeformationEditorPointViewModel vm) return;

                // Ctrl toggles the clicked item, but it refuses to clear the last selected item:
                // the toggle runs only if the item is unselected or more than one item is
                // selected.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (!vm.IsSelected || Items.Where(x => x.IsSelected).Skip(1).Any())
                    {
                        vm.IsSelected = !vm.IsSelected;
                    }
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // Shift builds the bounding box of the selected cells, stretches it to reach
                    // the clicked cell, and selects exactly that rectangle. For example, a
                    // selection spanning x 1..2 on row 0 followed by a click at (3,2) selects x
                    // 1..3 and y 0..2.
                    var selectedItemIndex = Items
                        .Select((x, i) => (x, i))
                        .Where(x => x.x.IsSelected)
                        .Select(x => (x.x, x: x.i % effect.HorizontalCount, y: x.i / effect.HorizontalCount)).ToArray();

                    var startX = selectedItemIndex.Min(x => x.x);
                    var endX = selectedItemIndex.Max(x => x.x);
                    var startY = selectedItemIndex.Min(x => x.y);
                    var endY = selectedItemIndex.Max(x => x.y);

                    var currentIndex = Items.IndexOf(vm);
                    var currentX = currentIndex % effect.HorizontalCount;
                    var currentY = currentIndex / effect.HorizontalCount;

                    int rangeStartX;
                    int rangeEndX;

                    // A cell left of the box moves its left edge, a cell inside keeps the box, and
                    // a cell to the right moves its right edge; rows are handled the same way
                    // below.
                    if (currentX < startX)
                    {
                        rangeStartX = currentX;
                        rangeEndX = endX;
                    }
                    else if (startX <= currentX && currentX <= endX)
                    {
                        rangeStartX = startX;
                        rangeEndX = endX;
                    }
                    else
                    {
                        rangeStartX = startX;
                        rangeEndX = currentX;
                    }

                    int rangeStartY;
                    int rangeEndY;

                    if (currentY < startY)
                    {
                        rangeStartY = currentY;
                        rangeEndY = endY;
                    }
                    else if (startY <= currentY && currentY <= endY)
                    {
                        rangeStartY = startY;
                        rangeEndY = endY;
                    }
                    else
                    {
                        rangeStartY = startY;
                        rangeEndY = currentY;
                    }

                    // Every item is assigned, so any previously selected cell outside the
                    // rectangle is cleared.
                    foreach (var item in Items)
                    {
                        var itemIndex = Items.IndexOf(item);
                        var x = itemIndex % effect.HorizontalCount;
                        var y = itemIndex / effect.HorizontalCount;

                        item.IsSelected = rangeStartX <= x && x <= rangeEndX && rangeStartY <= y && y <= rangeEndY;
                    }
                }
                else
                {
                    // A plain click on an unselected item makes it the only selection; a click on
                    // an item that is already selected keeps the multi-selection and only makes it
                    // primary.
                    if (!vm.IsSelected)
                    {
                        // The others are cleared before vm is selected, so Item_PropertyChanged
                        // moves SelectedItem off them first.
                        foreach (var item in Items.Where(x => x != vm))
                        {
                            item.IsSelected = false;
                        }
                        vm.IsSelected = true;
                    }
                    else
                    {
                        this.SelectedItem = vm;
                    }
                }
            });

            // Builds the initial view models only after selectItem is assigned, because each one
            // receives it.
            UpdateItems();
        }

        /// <summary>
        /// Replaces every point with a fresh default point that keeps only its selection flag, so
        /// the grid shape is kept; the begin/end pair still pushes the result to the other
        /// properties.
        /// </summary>
        private void ResetAllPoints()
        {
            InvokeBeginEdit();
            effect.Points = effect.Points.Select(p => new MeshDeformationPoint()
            {
                IsSelected = p.IsSelected
            }).ToImmutableList();
            InvokeEndEdit();
        }

        /// <summary>
        /// BeginEdit is raised before the snapshot. Without a primary item nothing is captured and
        /// the previous snapshot stays.
        /// </summary>
        private void InvokeBeginEdit()
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
            if (selectedItem != null)
            {
                oldXAnimationType = selectedItem.Model.X.AnimationType;
                oldYAnimationType = selectedItem.Model.Y.AnimationType;
                oldXSpan = selectedItem.Model.X.Span;
                oldYSpan = selectedItem.Model.Y.Span;
                oldXValues = selectedItem.Model.X.Values.Select(x => x.Value).ToArray();
                oldYValues = selectedItem.Model.Y.Values.Select(x => x.Value).ToArray();
            }
        }

        /// <summary>
        /// Changes are checked in a fixed priority order: X animation type, X span, Y animation
        /// type, Y span, then key values. Only the first kind found is copied to the selected
        /// points, and the primary point is included in those copies.
        /// </summary>
        private void InvokeEndEdit()
        {
            if (oldXAnimationType != selectedItem?.Model.X.AnimationType)
            {
                foreach (var item in effect.Points.Where(x => x.IsSelected))
                {
                    item.X.AnimationType = selectedItem!.Model.X.AnimationType;
                }
            }
            else if (oldXSpan != selectedItem?.Model.X.Span)
            {
                foreach (var item in effect.Points.Where(x => x.IsSelected))
                {
                    item.X.Span = selectedItem!.Model.X.Span;
                }
            }
            else if (oldYAnimationType != selectedItem?.Model.Y.AnimationType)
            {
                foreach (var item in effect.Points.Where(x => x.IsSelected))
                {
                    item.Y.AnimationType = selectedItem!.Model.Y.AnimationType;
                }
            }
            else if (oldYSpan != selectedItem?.Model.Y.Span)
            {
                foreach (var item in effect.Points.Where(x => x.IsSelected))
                {
                    item.Y.Span = selectedItem!.Model.Y.Span;
                }
            }
            else if (oldXAnimationType == selectedItem?.Model.X.AnimationType && oldYAnimationType == selectedItem?.Model.Y.AnimationType)
            {
                if (!oldXValues.SequenceEqual(selectedItem!.Model.X.Values.Select(x => x.Value)) || !oldYValues.SequenceEqual(selectedItem!.Model.Y.Values.Select(x => x.Value)))
                {
                    int Xindex = this.Items.IndexOf(this.SelectedItem);
                    int x = Xindex % effect.HorizontalCount;
                    int y = Xindex / effect.HorizontalCount;
                    // Grid position of the primary point, used as the origin for the distance
                    // weighting.
                    var currentVector = new Vector2(x, y);

                    // Bounding box of all selected points, taken from their positions in
                    // effect.Points.
                    var selectedItemIndex = effect.Points
                        .Select((x, i) => (x, i))
                        .Where(x => x.x.IsSelected)
                        .Select(x => (x: x.i % effect.HorizontalCount, y: x.i / effect.HorizontalCount)).ToArray();

                    var startX = selectedItemIndex.Min(x => x.x);
                    var endX = selectedItemIndex.Max(x => x.x);
                    var startY = selectedItemIndex.Min(x => x.y);
                    var endY = selectedItemIndex.Max(x => x.y);

                    var startVector = new Vector2(startX, startY);
                    var endXVector = new Vector2(endX, startY);
                    var startYVector = new Vector2(startX, endY);
                    var endVector = new Vector2(endX, endY);

                    // Distance from the primary point to the farthest corner of the box, plus one,
                    // so that every selected point gets a rate above zero. For example, with the
                    // primary at (0,0) and the box (0,0)-(3,4), the farthest corner is 5 away, the
                    // maximum is 6, and the point at (3,4) gets a rate of 1 - 5/6 ≈ 0.17.
                    var maxVectorDistance = (float)new Vector2[]
                    {
                        startVector,
                        endXVector,
                        startYVector,
                        endVector,
                    }.Max(x => Vector2.Distance(x, currentVector)) + 1;

                    // First key index where the old and new values differ, or -1 if none do. Zip
                    // stops at the shorter sequence, so keys beyond the common length are never
                    // reported.
                    var xDirtyIndex = oldXValues
                        .Zip(selectedItem!.Model.X.Values.Select(x => x.Value))
                        .Select((x, i) => (x.First, x.Second, i))
                        .SkipWhile(x => x.First == x.Second)
                        .Select(x => x.i)
                        .DefaultIfEmpty(-1)
                        .First();

                    var yDirtyIndex = oldYValues
                        .Zip(selectedItem!.Model.Y.Values.Select(x => x.Value))
                        .Select((x, i) => (x.First, x.Second, i))
                        .SkipWhile(x => x.First == x.Second)
                        .Select(x => x.i)
                        .DefaultIfEmpty(-1)
                        .First();

                    // Distance mode pulls each other selected point toward the primary's new value
                    // by its rate, using v = itemValue + (value - itemValue) * rate. For example,
                    // an item value of 10, a new value of 20 and a rate of 0.5 give 15.
                    if (syncMode == MeshDeformationEditorPointsSync.Distance)
                    {
                        foreach (var item in effect.Points.Where(x => x.IsSelected))
                        {
                            if (item != selectedItem!.Model)
                            {
                                var itemIndex = effect.Points.IndexOf(item);
                                var itemX = itemIndex % effect.HorizontalCount;
                                var itemY = itemIndex / effect.HorizontalCount;
                                var itemDistance = Vector2.Distance(new Vector2(itemX, itemY), currentVector);

                                var rate = 1 - itemDistance / maxVectorDistance;

                                // Points with fewer keys than the changed index are skipped.
                                if (xDirtyIndex != -1 && xDirtyIndex < item.X.Values.Count)
                                {
                                    var value = selectedItem!.Model.X.Values[xDirtyIndex].Value;
                                    var itemValue = item.X.Values[xDirtyIndex].Value;
                                    var v = itemValue + (value - itemValue) * rate;

                                    item.X.Values[xDirtyIndex].Value = v;
                                }

                                if (yDirtyIndex != -1 && yDirtyIndex < item.Y.Values.Count)
                                {
                                    var value = selectedItem!.Model.Y.Values[yDirtyIndex].Value;
                                    var itemValue = item.Y.Values[yDirtyIndex].Value;
                                    var v = itemValue + (value - itemValue) * rate;

                                    item.Y.Values[yDirtyIndex].Value = v;
                                }
                            }
                        }
                    }
                    else if (syncMode == MeshDeformationEditorPointsSync.Parallel)
                    {
                        foreach (var item in effect.Points.Where(x => x.IsSelected))
                        {
                            if (item != selectedItem!.Model)
                            {
                                if (xDirtyIndex != -1 && xDirtyIndex < item.X.Values.Count)
                                {
                                    var itemOld = oldXValues[xDirtyIndex];

                                    var d = selectedItem!.Model.X.Values[xDirtyIndex].Value - itemOld;
                                    item.X.Values[xDirtyIndex].Value += d;
                                }

                                if (yDirtyIndex != -1 && yDirtyIndex < item.Y.Values.Count)
                                {
                                    var itemOld = oldYValues[yDirtyIndex];

                                    var d = selectedItem!.Model.Y.Values[yDirtyIndex].Value - itemOld;
                                    item.Y.Values[yDirtyIndex].Value += d;
                                }
                            }
                        }
                    }
                }
            }

            // Every property after the first gets the edited counts through reflection, then a new
            // list of GetClone results, so it holds no point instances shared with the edited
            // effect.
            var x1 = effect.HorizontalCount;
            var y1 = effect.VerticalCount;
            var points = effect.Points;
            foreach (var item in itemProperties[1..])
            {
                item.PropertyOwner.GetType().GetProperty("HorizontalCount")!.SetValue(item.PropertyOwner, x1);
                item.PropertyOwner.GetType().GetProperty("VerticalCount")!.SetValue(item.PropertyOwner, y1);

                item.SetValue(points.Select(x => x.GetClone()).ToImmutableList());
            }
            // EndEdit is raised last, after the changes have been spread and the copies made.
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any change to the point list or to either count rebuilds the view models.
        /// </summary>
        private void Effect_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(MeshDeformationEffect.Points):
                case nameof(MeshDeformationEffect.HorizontalCount):
                case nameof(MeshDeformationEffect.VerticalCount):
                    UpdateItems();
                    break;
            }
        }

        /// <summary>
        /// Grid position of the last non-null primary item, used by UpdateItems when no selected
        /// model survives a rebuild.
        /// </summary>
        private int selectedItemXIndex;
        private int selectedItemYIndex;

        private void UpdateItems()
        {
            // Skips the rebuild while the list and the counts disagree. Row and column edits
            // change a count before they assign Points, so the first notification is ignored and
            // the rebuild happens on the Points change.
            if (effect.Points.Count != effect.HorizontalCount * effect.VerticalCount) return;

            var horizontal = effect.HorizontalCount;
            // Assigning Items disposes the previous view models through the Items setter.
            Items = effect?.Points.Select((p, index) => new MeshDeformationEditorPointViewModel(p, index % horizontal, index / horizontal, selectItem!)).ToImmutableList()
                ?? ImmutableList.Create<MeshDeformationEditorPointViewModel>();

            foreach (var item in Items)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
            // Prefers the view model wrapping the same model as before, then the first model
            // flagged IsSelected.
            SelectedItem = Items.FirstOrDefault(x => x.Model == this.SelectedItem?.Model)
                ?? Items.FirstOrDefault(x => x.Model!.IsSelected)
                ?? null;


            //選択されたピン出ない場合は現在のインデックスで選択する
            if (SelectedItem is null)
            {
                // Clamping keeps the remembered cell inside a grid that has shrunk. For example,
                // (5,1) in a grid now 4 wide becomes (3,1), which is index 1*4+3 = 7.
                var clampedXIndex = Math.Clamp(selectedItemXIndex, 0, effect.HorizontalCount - 1);
                var clampedYIndex = Math.Clamp(selectedItemYIndex, 0, effect.VerticalCount - 1);

                SelectedItem = Items[clampedYIndex * effect.HorizontalCount + clampedXIndex];
            }

            //それでも選択されたピンがない場合は最初のピンを選択する
            if (SelectedItem is null)
            {
                // Last fallback is the first cell.
                SelectedItem = Items.FirstOrDefault();
            }

            // Insert positions 1..count-1 lie between existing columns or rows, never before the
            // first or after the last. CanExecute reads the current count, so adding stops once a
            // count reaches 32.
            AddColumnCommands = Enumerable.Range(1, effect.HorizontalCount - 1).Select(x => new ActionCommand(_ => this.effect.HorizontalCount < 32, _ => AddColumn(x))).ToArray();
            AddRowCommands = Enumerable.Range(1, effect.VerticalCount - 1).Select(x => new ActionCommand(_ => this.effect.VerticalCount < 32, _ => AddRow(x))).ToArray();

            // One remove command per column or row, but only interior ones can run, and only while
            // more than two remain.
            RemoveColumnCommands = Enumerable.Range(0, effect.HorizontalCount).Select(x => new ActionCommand(_ => 0 < x && x < effect.HorizontalCount - 1 && effect.HorizontalCount > 2, _ => RemoveColumn(x))).ToArray();
            RemoveRowCommands = Enumerable.Range(0, effect.VerticalCount).Select(x => new ActionCommand(_ => 0 < x && x < effect.VerticalCount - 1 && effect.VerticalCount > 2, _ => RemoveRow(x))).ToArray();

            // These computed properties read the effect directly, so they are raised by hand after
            // every rebuild.
            OnPropertyChanged(nameof(AddRowCommandsCount));
            OnPropertyChanged(nameof(AddColumnCommandsCount));

            OnPropertyChanged(nameof(HorizontalCount));
            OnPropertyChanged(nameof(HorizontalLines));
            OnPropertyChanged(nameof(VerticalLines));
        }

        /// <summary>
        /// Inserts a full row of default points at the start of row index. For example, in a 3x3
        /// grid, index 1 inserts 3 points at position 3, giving 12 points; the Points assignment
        /// then triggers the rebuild.
        /// </summary>
        private void AddRow(int index)
        {
            InvokeBeginEdit();
            effect.VerticalCount += 1;
            effect.Points = effect.Points.InsertRange(HorizontalCount * index, Enumerable.Range(0, HorizontalCount).Select(_ => new MeshDeformationPoint()));
            InvokeEndEdit();
        }

        /// <summary>
        /// HorizontalCount is already the new width, so HorizontalCount * i + index accounts for
        /// the points inserted in earlier rows. For example, going from width 3 to 4 with index 1
        /// inserts at 1, 5 and 9.
        /// </summary>
        private void AddColumn(int index)
        {
            InvokeBeginEdit();
            effect.HorizontalCount += 1;
            var p = effect.Points.ToBuilder();
            for (int i = 0; i < effect.VerticalCount; i++)
            {
                p.Insert(HorizontalCount * i + index, new MeshDeformationPoint());
            }
            effect.Points = p.ToImmutable();
            InvokeEndEdit();
        }

        /// <summary>
        /// The width is unchanged, so the row's points are the HorizontalCount entries starting at
        /// HorizontalCount * index.
        /// </summary>
        private void RemoveRow(int index)
        {
            InvokeBeginEdit();
            effect.VerticalCount -= 1;
            effect.Points = effect.Points.RemoveRange(HorizontalCount * index, HorizontalCount);
            InvokeEndEdit();
        }

        /// <summary>
        /// Uses the reduced width so the indices stay aligned after the earlier removals. For
        /// example, going from width 4 to 3 with index 1 removes at 1, 4 and 7, which are the
        /// second cell of each original row.
        /// </summary>
        private void RemoveColumn(int index)
        {
            InvokeBeginEdit();
            effect.HorizontalCount -= 1;
            var p = effect.Points.ToBuilder();
            for (int i = 0; i < effect.VerticalCount; i++)
            {
                p.RemoveAt(HorizontalCount * i + index);
            }
            effect.Points = p.ToImmutable();
            InvokeEndEdit();
        }

        /// <summary>
        /// Keeps the primary item consistent with the flags. A newly selected item becomes primary
        /// only when there is none. Any deselection, even of a non-primary item, resets the primary
        /// to the first item that is still selected, or to null.
        /// </summary>
        private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(MeshDeformationEditorPointViewModel.IsSelected))
            {
                if (sender is not MeshDeformationEditorPointViewModel vm) return;

                if (vm.IsSelected)
                {
                    if (SelectedItem is null)
                    {
                        SelectedItem = vm;
                    }
                }
                else
                {
                    SelectedItem = Items.Where(x => x.IsSelected).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Stored for binding and raised as a property change.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            this.EditorInfo = info;
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// Unhooks from the effect so it stops calling into this instance; disposedValue makes
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.effect.PropertyChanged -= Effect_PropertyChanged;
                    this.disposer.Dispose();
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
