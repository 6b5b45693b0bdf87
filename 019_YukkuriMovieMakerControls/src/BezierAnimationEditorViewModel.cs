/*
 * Backs a Bezier-curve editor: it wraps a BezierAnimation, mirrors its points into one editor view
 * model per point, and draws the curve geometry scaled by the shared zoom setting. Commands turn
 * mouse input into edits (adding a point, seeking, zooming), and also handle clipboard copy and
 * paste, resetting, and named presets stored in the shared ControlSettings. Edits made here are
 * wrapped in BeginEdit and EndEdit events, and the point editors' own edit events are passed on
 * the same way. Changes come back through PropertyChanged subscriptions on the curve, its points
 * and the settings, which rebuild the point editors, the geometry, the quadratic lines and the
 * matched preset. Dispose removes those subscriptions.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Views.Behaviors.DragBehavior;

namespace YukkuriMovieMaker.Controls
{
    class BezierAnimationEditorViewModel : Bindable, IDisposable, IPropertyEditorControl
    {
        /// <summary>
        /// Shared by every editor instance as the custom entry whose Preset is null. UpdatePresets
        /// and Dispose skip it when disposing preset view models, and UpdateCurrentPreset falls
        /// back to it when the curve matches no saved preset.
        /// </summary>
        private static readonly BezierAnimationPresetViewModel customPreset = new(null);

        private readonly BezierAnimation bezier;
        private ImmutableList<BezierAnimationPresetViewModel> presets = ImmutableList.Create<BezierAnimationPresetViewModel>();
        private ImmutableList<BezierAnimationPointEditorViewModel> points = ImmutableList.Create<BezierAnimationPointEditorViewModel>();
        /// <summary>
        /// Unscaled canvas size in pixels; ScaledCanvasSize applies the zoom on top of it.
        /// </summary>
        private Size canvasSize = new Size(1, 1);
        private IEditorInfo editorInfo;
        private bool disposedValue;
        private Geometry bezierGeometry = Geometry.Empty;
        private BezierAnimationPresetViewModel currentPreset = customPreset;
        /// <summary>
        /// Last right-click position in scaled canvas pixels, stored by SaveRightClickPointCommand
        /// and used by AddPointCommand when it gets no drag parameter.
        /// </summary>
        private Point rightClickPoint;

        public BezierAnimationEditorViewModel(BezierAnimation bezier)
        {
            this.bezier = bezier;

            AddPointCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    Point rightClickPoint;
                    if (x is DragCommandParameter parameter)
                    {
                        rightClickPoint = parameter.DragFromBase;
                    }
                    else
                    {
                        rightClickPoint = this.rightClickPoint;
                    }

                    // Converts pixels to curve space: x becomes a fraction of the scaled width,
                    // and y is flipped so that 0 is the bottom. For example, a click at (150, 50)
                    // on a 300×200 canvas gives (0.5, 0.75).
                    var v = new Vector2((float)rightClickPoint.X / (float)ScaledCanvasSize.Width, 1 - (float)rightClickPoint.Y / (float)ScaledCanvasSize.Height);
                    // Positions left of 0, at exactly 1 or beyond 1 are rejected before any edit
                    // event is raised; x = 0 passes.
                    if (v.X is < 0 or 1 or > 1)
                    {
                        return;
                    }
                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    // The index is that of the first existing point whose x is not less than the
                    // click, or 1 if there is none. The clamp keeps it in 1..Count-1 so both
                    // neighbours, index-1 and index, exist, which needs at least two points.
                    var index = bezier.Points.Index().SkipWhile(a => a.Item.Point.X < v.X).Select(i => i.Index).DefaultIfEmpty(1).First();
                    index = Math.Clamp(index, 1, bezier.Points.Count - 1);

                    // Each handle is horizontal and a third of the distance to the nearer
                    // neighbour. For example, neighbours at 0.2 and 0.8 with a click at 0.35 give
                    // d = min(0.15, 0.45) / 3 = 0.05.
                    var d = Math.Min(v.X - bezier.Points[index - 1].Point.X, bezier.Points[index].Point.X - v.X) / 3;

                    var point = new BezierAnimationPoint(v, new(-d, 0), new(d, 0));
                    // The whole immutable list is replaced, and Bezier_PropertyChanged reacts to
                    // the Points name by rebuilding the point editors.
                    bezier.Points = bezier.Points.Insert(index, point);

                    EndEdit?.Invoke(this, EventArgs.Empty);
                });

            SaveRightClickPointCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    if (x is not DragCommandParameter parameter)
                    {
                        return;
                    }

                    // Only stores the position; nothing is added until AddPointCommand runs.
                    rightClickPoint = parameter.DragFromBase;
                });

            SeekCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    if (x is not DragCommandParameter parameter)
                    {
                        return;
                    }

                    // Drag start plus delta is the current pointer x, taken as a fraction of the
                    // scaled width.
                    var position = (parameter.DragFromBase + parameter.Delta).X / ScaledCanvasSize.Width;
                    var seekTime = TimeSpan.FromSeconds(EditorInfo.ItemDuration.Time.TotalSeconds * position);
                    var delta = EditorInfo.TimelinePosition.Time - EditorInfo.ItemPosition.Time;
                    // Timeline position minus the item-relative position gives the item's start
                    // offset, and adding the clicked share of the item duration makes an absolute
                    // time. For example, timeline 12 s with item position 2 s gives 10 s, so a
                    // click at 0.25 of a 4 s item seeks to 11 s.
                    var time = delta + seekTime;
                    Seek?.Invoke(this, new(time));
                });

            SavePresetCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    var e = new BezierAnimationSavePresetEventArgs();
                    // Handlers supply the name or set IsCancel; nothing is saved when the save is
                    // cancelled.
                    PresetSaving?.Invoke(this, e);
                    if (e.IsCancel)
                    {
                        return;
                    }
                    var preset = new BezierAnimationPreset(e.Name, bezier);
                    // The settings list is rebuilt sorted by name and then reassigned.
                    // BezierAnimationEditor_PropertyChanged picks up the Presets change and
                    // regenerates the preset view models.
                    SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets = 
                        ImmutableList.Create(SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets.Add(preset).OrderBy(x => x.Name).ToArray());
                });

            DeletePresetCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    var preset = CurrentPreset?.Preset;
                    // The custom entry has no Preset, so there is nothing to delete.
                    if (preset is null)
                    {
                        return;
                    }
                    var e = new BezierAnimationPresetDeleteEventArgs(CurrentPreset?.Preset?.Name);
                    PresetDeleting?.Invoke(this, e);
                    if (e.IsCancel)
                    {
                        return;
                    }
                    SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets = SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets.Remove(preset);
                });

            ChangeScaleCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    if (x is not MouseWheelEventArgs e)
                    {
                        return;
                    }
                    // Zoom is a percentage of the canvas size. Each wheel event multiplies or
                    // divides it by 1.1, so 50 becomes 55 on a scroll up or about 45.45 on a
                    // scroll down, and the clamp keeps it within 0..100.
                    var zoom = SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Zoom;
                    if (e.Delta > 0)
                    {
                        zoom *= 1.1;
                    }
                    else
                    {
                        zoom *= 1 / 1.1;
                    }
                    zoom = Math.Clamp(zoom, 0, 100);
                    SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Zoom = zoom;
                    // Marking the routed wheel event handled stops it from reaching ancestor
                    // elements.
                    e.Handled = true;
                });

            CopyCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    DataObjectFormatHandler.CopyBezierAnimation(bezier);
                    ((ActionCommand)PasteCommand).RaiseCanExecuteChanged();
                });

            PasteCommand = new ActionCommand(
                _ => DataObjectFormatHandler.FromClipboard().HasBezierAnimation(),
                _ =>
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    var preset = DataObjectFormatHandler.FromClipboard().GetBezierAnimation();
                    // CopyFrom fills the existing object, so the subscription on bezier stays
                    // attached.
                    this.bezier.CopyFrom(preset);

                    EndEdit?.Invoke(this, EventArgs.Empty);
                });

            ResetCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    bezier.Points = BezierAnimationPoint.CreateDefaultPoints();

                    EndEdit?.Invoke(this, EventArgs.Empty);
                });

            UpdateBezierCommandCanExecuteCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    ((ActionCommand)PasteCommand).RaiseCanExecuteChanged();
                });


            // Subscriptions come before the first UpdatePoints and UpdatePresets, which build the
            // initial point editors, preset list, geometry and matched preset.
            bezier.PropertyChanged += Bezier_PropertyChanged;
            UpdatePoints();

            SettingsBase<ControlSettings>.Default.BezierAnimationEditor.PropertyChanged += BezierAnimationEditor_PropertyChanged;
            UpdatePresets();
        }

        private void BezierAnimationEditor_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ControlSettings.BezierAnimationEditor.Presets))
            {
                UpdatePresets();
            }
            if (e.PropertyName == nameof(ControlSettings.BezierAnimationEditor.Zoom))
            {
                // Zoom feeds ScaledCanvasSize, CurrentPosition and KeyFrames, so all three are
                // announced again, and the point editors and geometry are rescaled.
                OnPropertyChanged(nameof(ScaledCanvasSize));
                OnPropertyChanged(nameof(CurrentPosition));
                OnPropertyChanged(nameof(KeyFrames));
                UpdateCanvasSize();
            }
        }

        private void Bezier_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(BezierAnimation.Points))
            {
                UpdatePoints();
            }
            if (e.PropertyName is nameof(BezierAnimation.IsQuadratic))
            {
                OnPropertyChanged(nameof(IsQuadratic));
                UpdateBezierGeometry();
                UpdateQuadraticLine();
            }
        }

        public Size CanvasSize
        {
            get => canvasSize;
            set
            {
                // Set raises the dependent names only when the size actually changes, and only
                // then is everything rescaled.
                if (Set(ref canvasSize, value, nameof(CanvasSize), nameof(ScaledCanvasSize), nameof(CurrentPosition), nameof(KeyFrames)))
                {
                    UpdateCanvasSize();
                }
            }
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

        /// <summary>
        /// For example, zoom 50 on a 400×200 canvas gives 200×100.
        /// </summary>
        public Size ScaledCanvasSize => new Size(SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Zoom / 100d * canvasSize.Width, SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Zoom / 100d * canvasSize.Height);

        public ImmutableList<BezierAnimationPointEditorViewModel> Points { get => points; set => Set(ref points, value); }

        public bool IsQuadratic { get => bezier.IsQuadratic; set => Set(() => bezier.IsQuadratic, value); }

        public IEditorInfo EditorInfo
        {
            get => editorInfo;
            set
            {
                // New info is pushed to the existing point editors; editors created later receive
                // it in UpdatePoints.
                if (Set(ref editorInfo, value, nameof(EditorInfo), nameof(CurrentPosition), nameof(KeyFrames)))
                {
                    foreach (var point in Points)
                    {
                        point.EditorInfo = value;
                    }
                }

            }
        }

        public Geometry BezierGeometry { get => bezierGeometry;
            private set => Set(ref bezierGeometry, value);
        }

        public double CurrentPosition
        {
            get
            {
                if (EditorInfo is not null)
                {
                    // The elapsed share of the item is multiplied by the scaled width. For
                    // example, 1 s into a 4 s item on a 400 px canvas at zoom 50 gives 0.25 × 400
                    // × 0.5 = 50 px.
                    return (EditorInfo.ItemPosition.Time.TotalSeconds / EditorInfo.ItemDuration.Time.TotalSeconds) * CanvasSize.Width * SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Zoom / 100;
                }
                return 0;
            }
        }

        /// <summary>
        /// Each key frame is converted to seconds through VideoInfo and mapped to an x pixel on the
        /// scaled canvas in the same way; with no EditorInfo the list is empty.
        /// </summary>
        public ImmutableList<double> KeyFrames =>
            EditorInfo?.KeyFrames.Frames
                .Select(x => editorInfo.VideoInfo.GetTimeFrom(x).TotalSeconds / editorInfo.ItemDuration.Time.TotalSeconds * ScaledCanvasSize.Width)
                .ToImmutableList()
            ?? ImmutableList.Create<double>();

        public ICommand AddPointCommand { get; }
        public ICommand SaveRightClickPointCommand { get; }
        public ICommand SeekCommand { get; }
        public ICommand SavePresetCommand { get; }
        public ICommand DeletePresetCommand { get; }
        public ICommand ChangeScaleCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand PasteCommand { get; }
        public ICommand ResetCommand { get; }
        public ICommand UpdateBezierCommandCanExecuteCommand { get; }

        private void UpdateBezierGeometry()
        {
            // The geometry is built at the scaled size, so it is recreated whenever the zoom,
            // canvas size, points or quadratic mode change.
            BezierGeometry = bezier.CreateGeometry(ScaledCanvasSize.Width, ScaledCanvasSize.Height);
        }

        private void UpdatePoints()
        {
            // Reconciles editors with the curve: an editor whose Point is the same object
            // (compared with ==) is reused, each new point gets a freshly subscribed editor, and
            // editors whose point is gone are unsubscribed and disposed.
            var oldPoints = Points;
            var points = new List<BezierAnimationPointEditorViewModel>();
            foreach (var point in bezier.Points)
            {
                {
                    var editorViewModel = oldPoints.FirstOrDefault(p => p.Point == point);
                    if (editorViewModel is not null)
                    {
                        points.Add(editorViewModel);
                        continue;
                    }
                }
                {
                    var editorViewModel = new BezierAnimationPointEditorViewModel(bezier, point);
                    editorViewModel.Point.PropertyChanged += Point_PropertyChanged;
                    editorViewModel.BeginEdit += Point_BeginEdit;
                    editorViewModel.EndEdit += Point_EndEdit;
                    editorViewModel.CanvasSize = ScaledCanvasSize;
                    editorViewModel.EditorInfo = EditorInfo;
                    points.Add(editorViewModel);
                }
            }
            foreach (var oldPoint in oldPoints)
            {
                // Handlers are detached before Dispose, so a removed point no longer triggers
                // redraws here.
                if (points.Any(p => p.Point == oldPoint.Point) == false)
                {
                    oldPoint.Point.PropertyChanged -= Point_PropertyChanged;
                    oldPoint.BeginEdit -= Point_BeginEdit;
                    oldPoint.EndEdit -= Point_EndEdit;
                    oldPoint.Dispose();
                }
            }
            // Points is assigned only after the cleanup; then the geometry, matched preset and
            // quadratic lines are refreshed from the new list.
            Points = ImmutableList.Create(points.ToArray());
            UpdateBezierGeometry();
            UpdateCurrentPreset();
            UpdateQuadraticLine();
        }

        private void Point_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A change to any property of any point redraws the curve and checks again whether it
            // still equals a saved preset.
            UpdateBezierGeometry();
            UpdateCurrentPreset();
            UpdateQuadraticLine();
        }

        private void UpdateQuadraticLine()
        {
            // Quadratic lines are only updated in quadratic mode; otherwise the editors are left
            // untouched.
            if (bezier.IsQuadratic)
            {
                foreach (var point in Points)
                {
                    point.UpdateQuadraticLine();
                }
            }
        }

        private void Point_BeginEdit(object? sender, EventArgs e)
        {
            // The point editor's edit events are raised again with that point editor as the
            // sender.
            BeginEdit?.Invoke(sender, e);
        }

        private void Point_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        public event EventHandler<BezierAnimationEditorSeekEventArgs>? Seek;
        public event EventHandler<BezierAnimationSavePresetEventArgs>? PresetSaving;
        public event EventHandler<BezierAnimationPresetDeleteEventArgs>? PresetDeleting;

        public BezierAnimationPresetViewModel CurrentPreset
        {
            get => currentPreset; set
            {
                if (Set(ref currentPreset, value))
                {
                    // A preset is applied only on an actual change and never for the custom entry,
                    // which has nothing to apply.
                    if (value is not null && value.IsCustom is not true)
                    {
                        BeginEdit?.Invoke(this, EventArgs.Empty);
                        var a = value.Create();
                        // If CopyFrom changes Points, UpdatePoints calls UpdateCurrentPreset,
                        // which finds this same preset. Set then reports no change, so the copy is
                        // not repeated.
                        bezier.CopyFrom(a);
                        EndEdit?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }
        public ImmutableList<BezierAnimationPresetViewModel> Presets { get => presets; set => Set(ref presets, value); }


        private void UpdatePresets()
        {
            // Old preset view models are disposed before they are replaced; the shared custom
            // entry is kept because every instance uses it.
            foreach (var preset in Presets.Where(x => x != customPreset))
            {
                preset.Dispose();
            }

            List<BezierAnimationPresetViewModel> list = new() { customPreset };
            // The custom entry comes first, followed by one view model per saved preset in the
            // order of the settings.
            list.AddRange(SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets.Select(p => new BezierAnimationPresetViewModel(p)));
            Presets = ImmutableList.Create(list.ToArray());
            UpdateCurrentPreset();
        }
        private void UpdateCurrentPreset()
        {
            // A saved preset matches when its points equal the curve's points one by one by value
            // through BezierAnimationPointComparer; the first match wins.
            var preset = SettingsBase<ControlSettings>.Default.BezierAnimationEditor.Presets
                .FirstOrDefault(x => x.Bezier.Points.SequenceEqual(bezier.Points, new BezierAnimationPointComparer()));
            // The view model is found by reference to the matched preset. With no match, preset is
            // null and the custom entry is used. Setting CurrentPreset here can apply only a
            // preset that already equals the curve.
            CurrentPreset = Presets.FirstOrDefault(x => x.Preset == preset) ?? customPreset;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The static settings object outlives this view model, so its handler must be
                    // removed here, or it would keep this instance reachable and reacting.
                    SettingsBase<ControlSettings>.Default.BezierAnimationEditor.PropertyChanged -= BezierAnimationEditor_PropertyChanged;
                    bezier.PropertyChanged -= Bezier_PropertyChanged;
                    foreach (var point in Points)
                    {
                        point.Point.PropertyChanged -= Point_PropertyChanged;
                        point.BeginEdit -= Point_BeginEdit;
                        point.EndEdit -= Point_EndEdit;
                        point.Dispose();
                    }
                    foreach (var preset in Presets.Where(x => x != customPreset))
                    {
                        preset.Dispose();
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
    }
}
