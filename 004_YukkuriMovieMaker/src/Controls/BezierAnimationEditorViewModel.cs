/*
 * Edits a bezier animation curve in place and keeps the on-screen canvas in step with it. Changes
 * to the model's points or quadratic flag arrive through Bezier_PropertyChanged. They lead to the
 * point view models being rebuilt or reused, the geometry being redrawn, and the matching saved
 * preset being chosen again. Zoom and the saved preset list live in the shared
 * ControlSettings.Default object; the constructor subscribes to it and Dispose unsubscribes.
 * Commands that change the model bracket the change with BeginEdit and EndEdit, and edits made
 * through point view models are forwarded the same way.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.Controls
{
    internal class BezierAnimationEditorViewModel : Bindable, IDisposable, IPropertyEditorControl
    {
        /// <summary>
        /// The model being edited. Commands change it in place through CopyFrom, Reverse or a new
        /// Points list and never swap it for another instance.
        /// </summary>
        private readonly BezierAnimation bezier;

        /// <summary>
        /// BeginEdit and EndEdit wrap every change to the model. When a point view model starts the
        /// edit, the sender passed on is that point view model, not this one.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        public event EventHandler<BezierAnimationEditorSeekEventArgs>? Seek;
        public event EventHandler<BezierAnimationSavePresetEventArgs>? PresetSaving;
        public event EventHandler<BezierAnimationPresetDeleteEventArgs>? PresetDeleting;

        #region Bindings
        ImmutableList<BezierAnimationPointEditorViewModel> points = ImmutableList<BezierAnimationPointEditorViewModel>.Empty;
        Size canvasSize = new Size(1, 1);
        Geometry bezierGeometry = Geometry.Empty;
        ImmutableList<BezierAnimationPresetViewModel> presets = ImmutableList<BezierAnimationPresetViewModel>.Empty;
        BezierAnimationPresetViewModel? currentPreset = customPreset;

        /// <summary>
        /// One shared entry, built with no preset, that stands for a curve matching no saved
        /// preset. It is always first in Presets, and UpdatePresets and Dispose skip it when
        /// disposing.
        /// </summary>
        private static readonly BezierAnimationPresetViewModel customPreset = new(null);
        /// <summary>
        /// Set while UpdateCurrentPreset picks the selection in code, so the CurrentPreset setter
        /// does not copy that preset back into the model.
        /// </summary>
        private bool isUpdatingCurrentPreset;
        public BezierAnimationPresetViewModel? CurrentPreset
        {
            get => currentPreset;
            set
            {
                // Only a real change to a non-null, non-custom preset, made outside
                // UpdateCurrentPreset, overwrites the model. Choosing the custom entry leaves the
                // curve as it is.
                if (Set(ref currentPreset, value) && !isUpdatingCurrentPreset && value != null && !value.IsCustom)
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    var newBezier = value.Create();
                    bezier.CopyFrom(newBezier);

                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public ImmutableList<BezierAnimationPresetViewModel> Presets
        {
            get => presets;
            set => Set(ref presets, value);
        }
        public ImmutableList<BezierAnimationPointEditorViewModel> Points
        {
            get => points;
            set => Set(ref points, value);
        }
        public bool IsQuadratic
        {
            get => bezier.IsQuadratic;
            set => Set(() => bezier.IsQuadratic, value);
        }
        public Size CanvasSize
        {
            get => canvasSize;
            set
            {
                // Changing the size also notifies the values derived from it, then
                // UpdateCanvasSize passes the scaled size to each point and redraws.
                if (Set(ref canvasSize, value, nameof(ScaledCanvasSize), nameof(CurrentPosition), nameof(KeyFrames)))
                {
                    UpdateCanvasSize();
                }
            }
        }
        /// <summary>
        /// Zoom is a percentage. With zoom 50, a 400x200 canvas scales to 200x100.
        /// ChangeScaleCommand clamps zoom to 0..100, so wheel zoom never makes the scaled size
        /// larger than the canvas.
        /// </summary>
        public Size ScaledCanvasSize => new Size(ControlSettings.Default.BezierAnimationEditor.Zoom / 100 * canvasSize.Width, ControlSettings.Default.BezierAnimationEditor.Zoom / 100 * canvasSize.Height);
        private IEditorInfo? editorInfo;
        public IEditorInfo? EditorInfo
        {
            get => editorInfo;
            set
            {
                // Point view models that already exist get the new info here. Ones created later
                // receive it in UpdatePoints.
                if (Set(ref editorInfo, value, nameof(CurrentPosition), nameof(KeyFrames)))
                {
                    foreach (var point in Points)
                    {
                        point.EditorInfo = value;
                    }
                }
            }
        }
        public Geometry BezierGeometry
        {
            get => bezierGeometry;
            private set => Set(ref bezierGeometry, value);
        }
        /// <summary>
        /// The playhead x is the fraction of the item that has elapsed times the scaled width. At 2
        /// s of an 8 s item, width 400 and zoom 50, that gives 0.25 * 400 * 0.5 = 50.
        /// </summary>
        public double CurrentPosition => EditorInfo != null ? EditorInfo.ItemPosition.Time.TotalSeconds / EditorInfo.ItemDuration.Time.TotalSeconds * CanvasSize.Width * ControlSettings.Default.BezierAnimationEditor.Zoom / 100 : 0;
        public ICommand AddPointCommand { get; }
        public ICommand SaveRightClickPointCommand { get; }
        public ICommand SeekCommand { get; }
        public ICommand SavePresetCommand { get; }
        public ICommand DeletePresetCommand { get; }
        public ICommand ChangeScaleCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand PasteCommand { get; }
        public ICommand ReverseCommand { get; }
        public ICommand ResetCommand { get; }
        public ICommand UpdateBezierCommandCanExecuteCommand { get; }
        /// <summary>
        /// Each key frame is turned into a time and then into an x on the scaled canvas, the same
        /// way as CurrentPosition. The list is empty when there is no editor info or no key frames.
        /// </summary>
        public ImmutableList<double>? KeyFrames => EditorInfo?.KeyFrames?.Frames.Select(x => editorInfo.VideoInfo.GetTimeFrom(x).TotalSeconds / editorInfo.ItemDuration.Time.TotalSeconds * ScaledCanvasSize.Width).ToImmutableList() ?? ImmutableList<double>.Empty;
        #endregion

        public BezierAnimationEditorViewModel(BezierAnimation bezier)
        {
            this.bezier = bezier;

            // Shared by the AddPoint and SaveRightClickPoint closures. AddPoint falls back to this
            // saved spot when its parameter is not a drag parameter.
            Point rightClickPoint = default;

            AddPointCommand = new ActionCommand(_ => true, o =>
            {
                var point = o is DragBehavior.DragCommandParameter param ? param.DragFromBase : rightClickPoint;

                Add(point);
            });

            SaveRightClickPointCommand = new ActionCommand(_ => true, o =>
            {
                if (o is not DragBehavior.DragCommandParameter param)
                    return;
                rightClickPoint = param.DragFromBase;
            });

            SeekCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter param)
                    return;

                if (EditorInfo == null)
                    return;

                // The fraction of the canvas width where the drag ends. At x 150 on a 300-wide
                // canvas the offset is 0.5, which is 5 s of a 10 s item. The value is not clamped,
                // so a drag past either edge gives a time outside the item.
                var offset = (param.DragFromBase + param.Delta).X / ScaledCanvasSize.Width;

                var time = TimeSpan.FromSeconds(EditorInfo.ItemDuration.Time.TotalSeconds * offset);

                // TimelinePosition minus ItemPosition, plus the offset, puts the seek target on
                // the same scale as TimelinePosition.
                var position = EditorInfo.TimelinePosition.Time - EditorInfo.ItemPosition.Time + time;

                Seek?.Invoke(this, new BezierAnimationEditorSeekEventArgs(position));
            });

            SavePresetCommand = new ActionCommand(_ => true, _ =>
            {
                // Listeners give the preset its name or cancel the save.
                var e = new BezierAnimationSavePresetEventArgs();
                PresetSaving?.Invoke(this, e);
                if (e.IsCancel)
                    return;

                var preset = new BezierAnimationPreset(e.Name, bezier);

                // The settings list is replaced with a new one sorted by name. The Presets branch
                // of BezierAnimationEditor_PropertyChanged rebuilds the view models when the
                // settings report this change.
                ControlSettings.Default.BezierAnimationEditor.Presets = ControlSettings.Default.BezierAnimationEditor.Presets
                    .Add(preset)
                    .OrderBy(x => x.Name)
                    .ToArray()
                    .ToImmutableList();
            });

            DeletePresetCommand = new ActionCommand(_ => true, _ =>
            {
                // Nothing happens when the selection holds no BezierAnimationPreset, as with the
                // custom entry.
                if (CurrentPreset?.Preset is not BezierAnimationPreset preset)
                    return;

                var e = new BezierAnimationPresetDeleteEventArgs(preset.Name);
                PresetDeleting?.Invoke(this, e);
                if (e.IsCancel)
                    return;

                ControlSettings.Default.BezierAnimationEditor.Presets = ControlSettings.Default.BezierAnimationEditor.Presets
                    .Remove(preset);
            });

            ChangeScaleCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not MouseWheelEventArgs e)
                    return;

                var zoom = ControlSettings.Default.BezierAnimationEditor.Zoom;

                // Each wheel step multiplies or divides by 1.1, so 100 becomes about 90.9 and then
                // 82.6. A delta of zero counts as zooming out. Zooming in from 100 is clamped back
                // to 100.
                if (e.Delta > 0)
                {
                    zoom *= 1.1;
                }
                else
                {
                    zoom *= 1 / 1.1;
                }

                zoom = Math.Clamp(zoom, 0, 100);

                ControlSettings.Default.BezierAnimationEditor.Zoom = zoom;

                // Marking the event handled keeps the wheel from also scrolling an outer control.
                e.Handled = true;
            });

            CopyCommand = new ActionCommand(_ => true, _ =>
            {
                // Copying changes the clipboard, so Paste must check its CanExecute again.
                DataObjectFormatHandler.CopyBezierAnimation(bezier);
                ((ActionCommand)PasteCommand).RaiseCanExecuteChanged();
            });

            // Paste is enabled only while the clipboard holds a bezier animation.
            // UpdateBezierCommandCanExecuteCommand lets the view ask for this check again.
            PasteCommand = new ActionCommand(_ => DataObjectFormatHandler.FromClipboard().HasBezierAnimation(), _ =>
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);

                var copyingBezier = DataObjectFormatHandler.FromClipboard().GetBezierAnimation();
                this.bezier.CopyFrom(copyingBezier);

                EndEdit?.Invoke(this, EventArgs.Empty);
            });

            ReverseCommand = new ActionCommand(_ => true, _ =>
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);
                bezier.Reverse();
                EndEdit?.Invoke(this, EventArgs.Empty);
            });

            ResetCommand = new ActionCommand(_ => true, _ =>
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);

                bezier.Points = BezierAnimationPoint.CreateDefaultPoints();

                EndEdit?.Invoke(this, EventArgs.Empty);
            });

            UpdateBezierCommandCanExecuteCommand = new ActionCommand(_ => true, _ =>
            {
                ((ActionCommand)PasteCommand).RaiseCanExecuteChanged();
            });

            // The subscription comes before UpdatePoints so later model changes are seen.
            // UpdatePresets comes last, so its UpdateCurrentPreset call can search a filled
            // Presets list.
            bezier.PropertyChanged += Bezier_PropertyChanged;
            UpdatePoints();
            ControlSettings.Default.BezierAnimationEditor.PropertyChanged += BezierAnimationEditor_PropertyChanged;
            UpdatePresets();
        }

        private void BezierAnimationEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Presets")
            {
                UpdatePresets();
                return;
            }

            // A zoom change changes every scaled value, so the derived properties are notified and
            // the points are resized and redrawn.
            if (e.PropertyName == "Zoom")
            {
                OnPropertyChanged(nameof(ScaledCanvasSize));
                OnPropertyChanged(nameof(CurrentPosition));
                OnPropertyChanged(nameof(KeyFrames));
                UpdateCanvasSize();
                return;
            }
        }

        private void Bezier_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new Points list means a rebuild. A change to the quadratic flag only needs the
            // geometry and handle lines redrawn.
            if (e.PropertyName == nameof(BezierAnimation.Points))
            {
                UpdatePoints();
                return;
            }

            if (e.PropertyName == nameof(BezierAnimation.IsQuadratic))
            {
                OnPropertyChanged(nameof(IsQuadratic));
                UpdateBezierGeometry();
                UpdateQuadraticLine();
                return;
            }
        }

        private void Add(Point dragFromBase)
        {
            // Converts a canvas pixel to unit coordinates, with y flipped so the bottom is 0. On a
            // 200x100 canvas, a click at (50,25) becomes (0.25,0.75). Points with X below 0 or at
            // 1 or more are ignored.
            var p = new System.Numerics.Vector2((float)dragFromBase.X / (float)ScaledCanvasSize.Width, 1 - (float)dragFromBase.Y / (float)ScaledCanvasSize.Height);

            if (p.X is < 0 or >= 1)
                return;

            BeginEdit?.Invoke(this, EventArgs.Empty);

            // Takes the index of the first point whose X is at or past the new X, or 1 if there is
            // none. Clamping to 1..Count-1 gives the new point a neighbour on both sides, which
            // requires the curve to have at least two points. With points at X 0, 0.5 and 1 and a
            // new X of 0.25, the index is 1.
            var index = bezier.Points
                .Index()
                .SkipWhile(x => x.Item.Point.X < p.X)
                .Select(x => x.Index)
                .DefaultIfEmpty(1)
                .First();
            index = Math.Clamp(index, 1, bezier.Points.Count - 1);

            // Each handle is a third of the distance to the nearer neighbour and lies flat. In the
            // example above that is min(0.25,0.25)/3, about 0.083.
            var length = Math.Min(p.X - bezier.Points[index - 1].Point.X, bezier.Points[index].Point.X - p.X) / 3;
            var point = new BezierAnimationPoint(p, new System.Numerics.Vector2(-length, 0), new System.Numerics.Vector2(length, 0));

            // Assigning a new list, rather than changing the old one, raises the model's Points
            // change, which runs UpdatePoints.
            bezier.Points = bezier.Points.Insert(index, point);

            EndEdit?.Invoke(this, EventArgs.Empty);
        }
        private void UpdateCanvasSize()
        {
            foreach (var point in Points)
            {
                point.CanvasSize = ScaledCanvasSize;
            }

            UpdateBezierGeometry();
            UpdateQuadraticLine();
        }

        private void UpdatePoints()
        {
            // Reuses existing point view models whose Point matches with ==, so unchanged points
            // keep their state and subscriptions. New ones are subscribed and set up. Ones no
            // longer present are unsubscribed and disposed.
            var oldPoints = points;
            var newPoints = new List<BezierAnimationPointEditorViewModel>();
            foreach (var point in bezier.Points)
            {
                var old = oldPoints.FirstOrDefault(p => p.Point == point);
                if (old != null)
                {
                    newPoints.Add(old);
                    continue;
                }

                var vm = new BezierAnimationPointEditorViewModel(bezier, point);
                vm.Point.PropertyChanged += Point_PropertyChanged;
                vm.BeginEdit += Point_BeginEdit;
                vm.EndEdit += Point_EndEdit;
                vm.CanvasSize = ScaledCanvasSize;
                vm.EditorInfo = EditorInfo;

                newPoints.Add(vm);
            }

            foreach (var oldPoint in oldPoints)
            {
                if (newPoints.Any(p => p.Point == oldPoint.Point))
                    continue;

                oldPoint.Point.PropertyChanged -= Point_PropertyChanged;
                oldPoint.BeginEdit -= Point_BeginEdit;
                oldPoint.EndEdit -= Point_EndEdit;
                oldPoint.Dispose();
            }

            Points = newPoints.ToImmutableList();

            UpdateBezierGeometry();
            UpdateCurrentPreset();
            UpdateQuadraticLine();
        }

        /// <summary>
        /// Any change to a single point redraws the curve and checks again whether it still matches
        /// a saved preset.
        /// </summary>
        private void Point_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateBezierGeometry();
            UpdateCurrentPreset();
            UpdateQuadraticLine();
        }

        private void UpdateQuadraticLine()
        {
            // Handle lines are refreshed only in quadratic mode.
            if (bezier.IsQuadratic)
            {
                foreach (var point in Points)
                {
                    point.UpdateQuadraticLine();
                }
            }
        }

        private void UpdateBezierGeometry()
        {
            BezierGeometry = bezier.CreateGeometry(ScaledCanvasSize.Width, ScaledCanvasSize.Height);
        }

        private void Point_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(sender, e);
        }

        private void Point_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }

        private void UpdatePresets()
        {
            // The old preset view models are disposed before the list is rebuilt, with the custom
            // entry placed first again.
            foreach (var viewModel in Presets.Where(x => x != customPreset))
            {
                viewModel.Dispose();
            }

            var newPresets = new List<BezierAnimationPresetViewModel>
            {
                customPreset
            };
            newPresets.AddRange(ControlSettings.Default.BezierAnimationEditor.Presets.Select(p => new BezierAnimationPresetViewModel(p)));

            Presets = newPresets.ToImmutableList();

            UpdateCurrentPreset();
        }

        private void UpdateCurrentPreset()
        {
            try
            {
                isUpdatingCurrentPreset = true;
                // A saved preset matches only with the same quadratic flag and the same points,
                // compared in order by value. The first match wins, and no match selects the
                // custom entry. The finally block clears the guard even if the search throws.
                var preset = ControlSettings.Default.BezierAnimationEditor.Presets
                    .FirstOrDefault(x => x.Bezier.IsQuadratic == this.bezier.IsQuadratic &&
                                         x.Bezier.Points.SequenceEqual(this.bezier.Points, new BezierAnimationPointComparer()));
                CurrentPreset = Presets.FirstOrDefault(x => x.Preset == preset) ?? customPreset;
            }
            finally
            {
                isUpdatingCurrentPreset = false;
            }
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing. Leaving the settings subscription in
            // place would let the long-lived settings object keep this view model reachable.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ControlSettings.Default.BezierAnimationEditor.PropertyChanged -= BezierAnimationEditor_PropertyChanged;
                    bezier.PropertyChanged -= Bezier_PropertyChanged;
                    foreach (var point in Points)
                    {
                        point.Point.PropertyChanged -= Point_PropertyChanged;
                        point.BeginEdit -= Point_BeginEdit;
                        point.EndEdit -= Point_EndEdit;
                        point.Dispose();
                    }
                    foreach (var presetViewModel in Presets.Where(x => x != customPreset))
                    {
                        presetViewModel.Dispose();
                    }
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

    /// <summary>
    /// Compares points by position and both control points rather than by reference. GetHashCode
    /// combines the same three values, so it agrees with Equals. Two references to the same point,
    /// or two nulls, count as equal.
    /// </summary>
    class BezierAnimationPointComparer : IEqualityComparer<BezierAnimationPoint>
    {
        public bool Equals(BezierAnimationPoint? x, BezierAnimationPoint? y)
        {
            if (x == y)
                return true;

            if (x == null || y == null)
                return false;

            return x.Point.Equals(y.Point) &&
                x.ControlPoint1.Equals(y.ControlPoint1) &&
                x.ControlPoint2.Equals(y.ControlPoint2);
        }

        public int GetHashCode(BezierAnimationPoint obj)
        {
            return HashCode.Combine(obj.Point, obj.ControlPoint1, obj.ControlPoint2);
        }
    }
}
