/*
 * Drives the color-spot gradient editor by mirroring the parameter's Spots list as item view
 * models and tracking a multi-selection with an anchor. Add, remove and drag gestures become edits
 * on the parameter, bracketed by BeginEdit and EndEdit. Structural edits run through InvokeEdit,
 * which suppresses the parameter's Spots notification and then rebuilds the items once through
 * UpdateItems. Selection is written to both item and model, so it survives that rebuild. Item,
 * sharpness and coordinate-mode changes all end in CanvasRevision increments that tell the view to
 * redraw, and positions and sharpness are sampled at the frame supplied by SetEditorInfo.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    internal class ColorSpotEditorViewModel : Bindable, IDisposable, IEditorInfoProvider
    {
        /// <summary>
        /// Colors for new spots, chosen cyclically by the current spot count; with these 8 entries
        /// and 9 existing spots, the new spot takes index 9 % 8 = 1.
        /// </summary>
        private static readonly Color[] NewSpotColors =
        [
            Color.FromRgb(255, 143, 163),
            Color.FromRgb(76,95,213),
            Color.FromRgb(255,209,148),
            Color.FromRgb(102, 228, 110),
            Color.FromRgb(79, 167, 255),
            Color.FromRgb(176, 106, 179),
            Color.FromRgb(243, 211, 228),
            Color.FromRgb(255, 95, 109),
        ];
        private readonly ColorSpotGradientBrushParameter parameter;
        /// <summary>
        /// True only while an InvokeEdit action runs, so OnParameterPropertyChanged skips the
        /// rebuild that InvokeEdit performs itself afterwards.
        /// </summary>
        private bool isEditingStructure;
        /// <summary>
        /// Spot to select alone after the next UpdateItems. It is cleared at the start of
        /// InvokeEdit and at the end of UpdateItems, so only the edit action can set it.
        /// </summary>
        private ColorSpot selectionAfterStructureEdit;
        /// <summary>
        /// Fixed end of a range selection, held as a model rather than an item so it still matches
        /// after items are rebuilt.
        /// </summary>
        private ColorSpot selectionAnchor;
        /// <summary>
        /// Set during DragSelectedSpots so each moved spot's PositionRevision bump does not redraw;
        /// a single invalidation follows the loop.
        /// </summary>
        private bool isMovingSpots;
        private ImmutableList<AnimationValue> subscribedSharpnessValues = [];
        private ImmutableList<ColorSpotEditorItemViewModel> items = [];
        private ColorSpotEditorItemViewModel selectedItem;
        private int canvasRevision;

        public event EventHandler BeginEdit;

        public event EventHandler EndEdit;

        public ImmutableList<ColorSpotEditorItemViewModel> Items
        {
            get => this.items;
            private set => Set(ref this.items, value);
        }

        public ColorSpotEditorItemViewModel SelectedItem
        {
            get => this.selectedItem;
            private set
            {
                if (this.selectedItem == value) return;
                Set(ref this.selectedItem, value);
                // Makes WPF re-query CanExecute, since the remove command depends on the
                // selection.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public int MaxSpotCount => 64;

        public bool CanAddSpot => this.parameter.Spots.Count < MaxSpotCount;

        /// <summary>
        /// Requires at least one selected spot and at least one left unselected, so removal never
        /// empties the list; with 3 spots all selected this is false.
        /// </summary>
        public bool CanRemoveSpot => this.Items.Any(item => item.IsSelected) && this.Items.Count(item => item.IsSelected) < this.parameter.Spots.Count;

        public CoordinateMode CoordinateMode => this.parameter.CoordinateMode;

        public string SpotCountText => string.Format(Texts.ColorSpotEditorSpotCountFormat, this.parameter.Spots.Count, this.MaxSpotCount);

        public int CanvasRevision
        {
            get => this.canvasRevision;
            private set => Set(ref this.canvasRevision, value);
        }

        public ICommand AddSpotCommand { get; }

        public ICommand RemoveSpotCommand { get; }

        public ICommand OnBeginEditSpotCommand { get; }

        public ICommand OnEndEditSpotCommand { get; }

        public IEditorInfo EditorInfo
        {
            get => this.editorInfo;
            private set => Set(ref this.editorInfo, value);
        }

        private IEditorInfo editorInfo;

        public ColorSpotEditorViewModel(ItemProperty[] itemProperties)
        {
            this.parameter = (ColorSpotGradientBrushParameter)itemProperties[0].PropertyOwner;
            this.parameter.PropertyChanged += OnParameterPropertyChanged;
            this.parameter.Sharpness.PropertyChanged += OnSharpnessPropertyChanged;
            SubscribeSharpnessValues();

            this.AddSpotCommand = new ActionCommand(_ => CanAddSpot, _ => AddSpot(null));
            this.RemoveSpotCommand = new ActionCommand(_ => CanRemoveSpot, _ => RemoveSelectedSpots());
            this.OnBeginEditSpotCommand = new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
            this.OnEndEditSpotCommand = new ActionCommand(_ => true, _ => EndEdit?.Invoke(this, EventArgs.Empty));

            UpdateItems();
        }

        internal Vector2[] GetSpotPositions()
        {
            // Positions are evaluated at the current editor frame; GetSnapshots pairs each spot
            // with the position at the same index.
            var (time, length, fps) = GetAnimationTime();
            return this.parameter.GetLogicalSpotPositions(time, length, fps);
        }

        internal ColorSpotSnapshot[] GetSnapshots()
        {
            var positions = GetSpotPositions();
            return this.parameter.Spots
                .Select((spot, index) => new ColorSpotSnapshot(positions[index], spot.Color))
                .ToArray();
        }

        internal float GetSharpness()
        {
            var (time, length, fps) = GetAnimationTime();
            // Sampled sharpness is clamped to 1..10, so 0.5 becomes 1 and 12 becomes 10.
            return (float)Math.Clamp(this.parameter.Sharpness.GetValue(time, length, fps), 1, 10);
        }

        /// <summary>
        /// Toggle takes precedence over extend. A plain click on an unselected spot selects only
        /// that spot, while a plain click on a selected spot keeps the multi-selection and just
        /// makes it current.
        /// </summary>
        internal void SelectSpot(ColorSpotEditorItemViewModel item, bool toggle, bool extend)
        {
            if (!this.Items.Contains(item)) return;

            if (toggle)
            {
                SetSelected(item, !item.IsSelected);
                // A spot toggled on becomes the anchor if none exists; if the anchor is toggled
                // off, the anchor moves to the first remaining selected spot, or null.
                if (item.IsSelected && this.selectionAnchor is null)
                    this.selectionAnchor = item.Model;
                else if (!item.IsSelected && this.selectionAnchor == item.Model)
                    this.selectionAnchor = this.Items.FirstOrDefault(candidate => candidate.IsSelected)?.Model;

                this.SelectedItem = item.IsSelected
                    ? item
                    : this.Items.FirstOrDefault(candidate => candidate.IsSelected);
            }
            else if (extend)
            {
                // Falls back from the stored anchor, if still selected, to the first selected
                // item, then to the clicked item itself, which gives a range of one.
                var anchor = this.Items.FirstOrDefault(candidate => candidate.Model == this.selectionAnchor && candidate.IsSelected) ??
                             this.Items.FirstOrDefault(candidate => candidate.IsSelected) ??
                             item;
                var anchorIndex = this.Items.IndexOf(anchor);
                var index = this.Items.IndexOf(item);
                var minIndex = Math.Min(anchorIndex, index);
                var maxIndex = Math.Max(anchorIndex, index);
                // With the anchor at index 4 and a click at index 1, items 1 through 4 are
                // selected. ReplaceSelection moves the anchor to the range's first item, so the
                // next line restores the original anchor for the next extend.
                ReplaceSelection(this.Items.Where((_, candidateIndex) => minIndex <= candidateIndex && candidateIndex <= maxIndex));
                this.selectionAnchor = anchor.Model;
                this.SelectedItem = item;
            }
            else if (!item.IsSelected)
            {
                SelectOnly(item);
            }
            else
            {
                this.SelectedItem = item;
            }

            InvalidateCanvas();
        }

        internal void ReplaceSelection(IEnumerable<ColorSpotEditorItemViewModel> targets)
        {
            // Items not in the list and duplicates are dropped; the last target becomes current
            // and the first becomes the anchor.
            var selected = targets.Where(this.Items.Contains).Distinct().ToArray();
            var selectedSet = selected.ToHashSet();
            foreach (var item in this.Items)
            {
                SetSelected(item, selectedSet.Contains(item));
            }

            this.SelectedItem = selected.LastOrDefault();
            this.selectionAnchor = selected.FirstOrDefault()?.Model;
            InvalidateCanvas();
        }

        internal void ClearSelection()
        {
            foreach (var item in this.Items)
            {
                SetSelected(item, false);
            }
            this.SelectedItem = null;
            this.selectionAnchor = null;
            InvalidateCanvas();
        }

        private void SelectOnly(ColorSpotEditorItemViewModel item)
        {
            foreach (var candidate in this.Items)
            {
                SetSelected(candidate, candidate == item);
            }
            this.SelectedItem = item;
            this.selectionAnchor = item.Model;
        }

        private static void SetSelected(ColorSpotEditorItemViewModel item, bool value)
        {
            item.IsSelected = value;
            // Also stored on the model so UpdateItems can copy it onto freshly built items.
            item.Model.IsSelected = value;
        }

        internal void BeginSpotDrag(ColorSpotEditorItemViewModel item)
        {
            // Dragging an unselected spot replaces the selection, while dragging a selected one
            // moves the whole selection.
            if (!item.IsSelected)
                SelectOnly(item);
            this.SelectedItem = item;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        internal void DragSelectedSpots(Vector2 delta)
        {
            if (!this.Items.Any(item => item.IsSelected)) return;
            this.isMovingSpots = true;
            try
            {
                foreach (var item in this.Items.Where(item => item.IsSelected))
                {
                    // Each selected spot's X and Y animations receive delta through
                    // AddToEachValues.
                    item.Model.X.AddToEachValues(delta.X);
                    item.Model.Y.AddToEachValues(delta.Y);
                }
            }
            finally
            {
                // Reset in finally so a failure mid-drag does not leave position-driven redraws
                // suppressed.
                this.isMovingSpots = false;
            }
            InvalidateCanvas();
        }

        internal void EndSpotDrag()
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        internal void AddSpot(Vector2? position, Color? color = null)
        {
            if (!CanAddSpot) return;

            var newColor = color ?? NewSpotColors[this.parameter.Spots.Count % NewSpotColors.Length];
            // With no position given, the spot is placed at (0, 0).
            var spot = new ColorSpot(newColor, position?.X ?? 0, position?.Y ?? 0);
            InvokeEdit(() =>
            {
                // Must be assigned inside the action, because InvokeEdit clears it just before
                // running the action.
                this.selectionAfterStructureEdit = spot;
                this.parameter.Spots = this.parameter.Spots.Add(spot);
            });
        }

        internal void RemoveSelectedSpots()
        {
            if (!CanRemoveSpot) return;

            RemoveSpots(this.Items.Where(item => item.IsSelected).Select(item => item.Model));
        }

        internal void RemoveSpot(ColorSpotEditorItemViewModel item)
        {
            // Refuses when only one spot remains, so the list is never emptied.
            if (!this.Items.Contains(item) || this.parameter.Spots.Count <= 1) return;
            RemoveSpots([item.Model]);
        }

        private void RemoveSpots(IEnumerable<ColorSpot> targets)
        {
            var targetSet = targets.ToHashSet();
            // The first removed index picks the next selection. Removing B and C from A, B, C, D
            // leaves A, D, and index 1 selects D. Removing D from A through D clamps index 3 to 2,
            // which selects C.
            var firstIndex = this.parameter.Spots.FindIndex(targetSet.Contains);
            if (firstIndex < 0) return;

            InvokeEdit(() =>
            {
                var remaining = this.parameter.Spots.RemoveAll(targetSet.Contains);
                this.selectionAfterStructureEdit = remaining.Count == 0
                    ? null
                    : remaining[Math.Clamp(firstIndex, 0, remaining.Count - 1)];
                this.parameter.Spots = remaining;
            });
        }

        /// <summary>
        /// BeginEdit comes first and the flag reset and EndEdit run in finally. The item rebuild
        /// happens after EndEdit, once per structural change.
        /// </summary>
        private void InvokeEdit(Action action)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
            this.isEditingStructure = true;
            this.selectionAfterStructureEdit = null;
            try
            {
                action();
            }
            finally
            {
                this.isEditingStructure = false;
                EndEdit?.Invoke(this, EventArgs.Empty);
            }
            UpdateItems();
        }

        private void UpdateItems()
        {
            // Captured before the old items are disposed, giving priority to the edit's requested
            // spot.
            var oldSelectedModel = this.selectionAfterStructureEdit ?? this.SelectedItem?.Model;
            foreach (var item in this.Items)
            {
                // Old items are unhooked and disposed so they stop listening to the models.
                item.PropertyChanged -= OnItemPropertyChanged;
                item.Dispose();
            }

            this.Items = [.. this.parameter.Spots.Select(spot => new ColorSpotEditorItemViewModel(spot))];
            foreach (var item in this.Items)
                item.PropertyChanged += OnItemPropertyChanged;
            foreach (var item in this.Items)
            {
                // Selection is restored from the model, where SetSelected recorded it.
                item.IsSelected = item.Model.IsSelected;
            }

            if (this.selectionAfterStructureEdit is not null)
            {
                var editedSelectedItem = this.Items.FirstOrDefault(item => item.Model == this.selectionAfterStructureEdit);
                if (editedSelectedItem is not null)
                    SelectOnly(editedSelectedItem);
            }

            // Prefers the previously current model if it is still selected, otherwise any selected
            // item. If nothing is selected, the first item is selected alone, so a non-empty list
            // always has a selection; otherwise a stale anchor is repaired.
            this.SelectedItem = this.Items.FirstOrDefault(item => item.Model == oldSelectedModel && item.IsSelected) ??
                                this.Items.FirstOrDefault(item => item.IsSelected);
            if (this.SelectedItem is null && this.Items.Count > 0)
                SelectOnly(this.Items[0]);
            else if (this.selectionAnchor is null || !this.Items.Any(item => item.Model == this.selectionAnchor && item.IsSelected))
                this.selectionAnchor = this.Items.FirstOrDefault(item => item.IsSelected)?.Model;
            this.selectionAfterStructureEdit = null;
            OnPropertyChanged(nameof(SpotCountText));
            OnPropertyChanged(nameof(CanAddSpot));
            InvalidateCanvas();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Position changes are ignored during a drag, since DragSelectedSpots invalidates once
            // itself.
            if (e.PropertyName is nameof(ColorSpotEditorItemViewModel.Brush) or nameof(ColorSpotEditorItemViewModel.IsSelected) ||
                (e.PropertyName == nameof(ColorSpotEditorItemViewModel.PositionRevision) && !this.isMovingSpots))
                InvalidateCanvas();
        }

        private void OnParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.isEditingStructure) return;
            if (e.PropertyName == nameof(ColorSpotGradientBrushParameter.Spots))
                UpdateItems();
            else if (e.PropertyName == nameof(ColorSpotGradientBrushParameter.CoordinateMode))
            {
                OnPropertyChanged(nameof(CoordinateMode));
                InvalidateCanvas();
            }
        }

        private void OnSharpnessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same pattern as the item view model: a change to the value list resubscribes, and
            // any sharpness change redraws.
            if (e.PropertyName is nameof(Animation.Values) or "ActiveValues")
                SubscribeSharpnessValues();
            InvalidateCanvas();
        }

        private void OnSharpnessValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AnimationValue.Value))
                InvalidateCanvas();
        }

        private void SubscribeSharpnessValues()
        {
            foreach (var value in this.subscribedSharpnessValues)
            {
                value.PropertyChanged -= OnSharpnessValuePropertyChanged;
            }
            this.subscribedSharpnessValues = [.. this.parameter.Sharpness.Values.Distinct()];
            foreach (var value in this.subscribedSharpnessValues)
            {
                value.PropertyChanged += OnSharpnessValuePropertyChanged;
            }
        }

        private (long Time, long Length, int Fps) GetAnimationTime()
        {
            // Without editor info this gives frame 0, length 1 and 30 fps; length and fps are
            // floored at 1, so a 0-frame duration becomes 1.
            var time = this.EditorInfo?.ItemPosition.Frame ?? 0;
            var length = Math.Max(1, this.EditorInfo?.ItemDuration.Frame ?? 1);
            var fps = Math.Max(1, this.EditorInfo?.VideoInfo.FPS ?? 30);
            return (time, length, fps);
        }

        private void InvalidateCanvas()
        {
            this.CanvasRevision++;
            // Raised here because every selection change ends in an invalidation, which keeps the
            // bound CanRemoveSpot current.
            OnPropertyChanged(nameof(CanRemoveSpot));
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            this.EditorInfo = info;
            InvalidateCanvas();
        }

        public void Dispose()
        {
            this.parameter.PropertyChanged -= OnParameterPropertyChanged;
            this.parameter.Sharpness.PropertyChanged -= OnSharpnessPropertyChanged;
            foreach (var value in this.subscribedSharpnessValues)
            {
                value.PropertyChanged -= OnSharpnessValuePropertyChanged;
            }
            foreach (var item in this.Items)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
                item.Dispose();
            }
        }
    }
}
