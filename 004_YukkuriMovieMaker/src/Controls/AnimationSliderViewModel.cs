/*
 * Builds the view model behind an animation slider. It treats the first entry of the animations
 * array as the one it reads and edits, and after each committed change it copies that entry into
 * the others with CopyFrom. It keeps one AnimationValueSliderViewModel per active value, rebuilds
 * them when the active values change, and forwards their BeginEdit and EndEdit events. It also
 * drives a Bezier curve editor: it caches a frozen preview geometry sized from the canvas and
 * clears that cache when the curve, the animation type or the canvas size changes. It subscribes
 * to the curve's Changed event only once a Bezier member is first read, and Dispose removes that
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationSliderViewModel : Bindable, System.IDisposable
    {
        /// <summary>
        /// The animation that is shown and edited. It is always animations[0]; every other element
        /// is overwritten from it.
        /// </summary>
        private readonly Animation animation;
        /// <summary>
        /// Every animation controlled by this slider, including the primary one. The constructor
        /// needs at least one element, or reading index 0 throws.
        /// </summary>
        private readonly Animation[] animations;
        private readonly double defaultValue;
        private readonly double defaultMin;
        private readonly double defaultMax;
        private readonly double delay;
        private readonly double delta;
        private readonly string unit;
        private readonly string stringFormat;
        /// <summary>
        /// Starts empty so the first rebuild has nothing to dispose.
        /// </summary>
        private ImmutableList<AnimationValueSliderViewModel> values = ImmutableList.Create<AnimationValueSliderViewModel>();
        private bool disposedValue;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AnimationType AnimationType
        {
            get => animation.AnimationType;
        }

        public ImmutableList<AnimationValueSliderViewModel> Values
        {
            get => values;
            set => Set(ref values, value);
        }

        public double Span
        {
            get => animation.Span;
            set
            {
                // Set returns true only when the span actually changed, so an unchanged value does
                // not copy into the other animations.
                if (Set(() => animation.Span, value))
                {
                    foreach (var anm in animations.Where(x => x != animation))
                    {
                        anm.CopyFrom(animation);
                    }
                }
            }
        }

        public bool IsBezier => animation.AnimationType.IsBeizer();

        public BezierAnimation Bezier
        {
            get
            {
                // Reading the curve is one of the points that subscribes to its Changed event, so
                // later edits clear the cached geometry.
                EnsureBezierChangedSubscription();
                return animation.Bezier;
            }
        }

        Size bezierPreviewCanvasSize = new Size(1, 1);
        Geometry? bezierGeometry;

        public Geometry BezierGeometry
        {
            get
            {
                if (!IsBezier)
                {
                    return Geometry.Empty;
                }
                EnsureBezierChangedSubscription();
                // The geometry is built on first read after each invalidation and then reused
                // until the curve, the type or the canvas size changes.
                return bezierGeometry ??= CreateBezierGeometry();
            }
        }

        /// <summary>
        /// Records whether Bezier_Changed is attached, so it is attached at most once and Dispose
        /// knows whether to remove it.
        /// </summary>
        private bool isBezierChangedSubscribed;

        public Size BezierPreviewCanvasSize
        {
            get => bezierPreviewCanvasSize;
            set
            {
                if (bezierPreviewCanvasSize == value)
                {
                    // Returning early on an equal size keeps the cached geometry and raises no
                    // notifications.
                    return;
                }
                bezierGeometry = null;
                // The geometry and the playhead position both depend on the canvas width, so all
                // three properties are announced together.
                Set(ref bezierPreviewCanvasSize, value, nameof(BezierPreviewCanvasSize), nameof(BezierGeometry), nameof(CurrentPosition));
            }
        }

        IEditorInfo? editorInfo;
        /// <summary>
        /// Maps the item's playback time to an x offset on the preview. The usable width is the
        /// canvas width minus 26, with a floor of 1. For example, 2 s into a 4 s item on a 226-wide
        /// canvas gives 2/4 × 200 = 100. It stays 0 until SetEditorInfo supplies the editor info.
        /// </summary>
        public double CurrentPosition
        {
            get
            {
                // プレビュー幅は26引いた部分で
                if (editorInfo is not null)
                {
                    return editorInfo.ItemPosition.Time.TotalSeconds / editorInfo.ItemDuration.Time.TotalSeconds * Math.Max(1, BezierPreviewCanvasSize.Width - 26);
                }
                return 0;
            }
        }

        ICommand? raiseBezierBeginEditCommand;
        public ICommand RaiseBezierBeginEditCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                return raiseBezierBeginEditCommand ??= new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
            }
        }

        ICommand? raiseBezierEndEditCommand;
        public ICommand RaiseBezierEndEditCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                // The other animations are synced only when the drag ends, so they do not follow
                // every intermediate change.
                return raiseBezierEndEditCommand ??= new ActionCommand(_ => true, _ =>
                {
                    foreach (var anm in animations.Where(x => x != animation))
                    {
                        anm.CopyFrom(animation);
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                });
            }
        }


        ICommand? cancelWheelCommand;
        public ICommand CancelWheelCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                // Marks wheel events as handled so they stop at this control.
                return cancelWheelCommand ??= new ActionCommand(_ => true, x =>
                {
                    if (x is MouseWheelEventArgs e)
                    {
                        e.Handled = true;
                    }
                });
            }
        }

        ICommand? copyBezierCommand;
        public ICommand CopyBezierCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                return copyBezierCommand ??= new ActionCommand(_ => true, _ =>
                {
                    DataObjectFormatHandler.CopyBezierAnimation(Bezier);
                    ((ActionCommand)PasteBezierCommand).RaiseCanExecuteChanged();
                });
            }
        }

        ICommand? pasteBezierCommand;
        public ICommand PasteBezierCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                // CanExecute checks the clipboard each time it is queried. An empty or foreign
                // clipboard therefore disables paste.
                return pasteBezierCommand ??= new ActionCommand(_ => DataObjectFormatHandler.FromClipboard().HasBezierAnimation(), _ =>
                {
                    var animation = DataObjectFormatHandler.FromClipboard().GetBezierAnimation();
                    if (animation is null)
                    {
                        return;
                    }
                    // The paste is wrapped in BeginEdit and EndEdit, so listeners see one edit
                    // that covers the curve and the synced animations.
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                    this.animation.Bezier.CopyFrom(animation);
                    foreach (var anm in animations.Where(x => x != this.animation))
                    {
                        anm.CopyFrom(this.animation);
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        ICommand? resetBezierCommand;
        public ICommand ResetBezierCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                return resetBezierCommand ??= new ActionCommand(_ => true, _ =>
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                    // The curve is replaced with the default points, then copied to the other
                    // animations inside the same edit bracket.
                    this.animation.Bezier.Points = BezierAnimationPoint.CreateDefaultPoints();
                    foreach (var anm in animations.Where(x => x != this.animation))
                    {
                        anm.CopyFrom(this.animation);
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        ICommand? updateBezierCommandCanExecuteCommand;
        public ICommand UpdateBezierCommandCanExecuteCommand
        {
            get
            {
                EnsureBezierChangedSubscription();
                return updateBezierCommandCanExecuteCommand ??= new ActionCommand(_ => true, _ =>
                {
                    ((ActionCommand)PasteBezierCommand).RaiseCanExecuteChanged();
                });
            }
        }

        ResizerViewModel? resizeViewModel;
        public ResizerViewModel ResizeViewModel
        {
            get
            {
                EnsureBezierChangedSubscription();
                // The size setting is read once, when this property is first accessed.
                return resizeViewModel ??= new(Plugin.SettingsBase<ControlSettings>.Default.BezierAnimationEditor.EditorSize);
            }
        }

        public AnimationSliderViewModel(Animation[] animations, double defaultValue, double defaultMin, double defaultMax, double delay, double delta, string unit, string stringFormat)
        {
            animation = animations[0];
            this.animations = animations;
            animation.PropertyChanged += Animation_PropertyChanged;

            this.defaultValue = defaultValue;
            this.defaultMin = defaultMin;
            this.defaultMax = defaultMax;
            this.delay = delay;
            this.delta = delta;
            this.unit = unit;
            this.stringFormat = stringFormat;

            // Creates the per-value slider view models once up front. Later rebuilds are triggered
            // by ActiveValues changes.
            UpdateAnimationValueViewModels();
        }

        private void EnsureBezierChangedSubscription()
        {
            // Nothing is subscribed after disposal, so a late binding read cannot re-attach the
            // handler that Dispose removed.
            if (disposedValue || isBezierChangedSubscribed)
            {
                return;
            }
            animation.Bezier.Changed += Bezier_Changed;
            isBezierChangedSubscribed = true;
        }

        private Geometry CreateBezierGeometry()
        {
            // The curve is drawn inside the canvas minus a 2-unit border on each axis and minus
            // the 26-unit strip on the width, each floored at 1. A 300×100 canvas gives 272×98.
            var geometry = animation.Bezier.CreateGeometry(Math.Max(1, bezierPreviewCanvasSize.Width - 2 - 26), Math.Max(1, bezierPreviewCanvasSize.Height - 2));
            if (geometry.CanFreeze)
            {
                // Freezing makes the geometry read-only, which lets WPF share it without change
                // tracking.
                geometry.Freeze();
            }
            return geometry;
        }

        private void Bezier_Changed(object? sender, EventArgs e)
        {
            bezierGeometry = null;
            // Clears the cache so the next read of BezierGeometry rebuilds from the changed curve.
            OnPropertyChanged(nameof(BezierGeometry));
        }

        private void Animation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Animation.ActiveValues))
            {
                UpdateAnimationValueViewModels();
            }
            if (e.PropertyName == nameof(Animation.AnimationType))
            {
                // The geometry depends on the type: non-Bezier types return Geometry.Empty. The
                // cache is dropped and the dependent properties are re-announced.
                bezierGeometry = null;
                OnPropertyChanged(nameof(AnimationType));
                OnPropertyChanged(nameof(IsBezier));
                OnPropertyChanged(nameof(BezierGeometry));
            }
        }

        /// <summary>
        /// Rebuilds the slider view models for the primary animation's active values, unless they
        /// already match.
        /// </summary>
        private void UpdateAnimationValueViewModels()
        {
            // The existing view models are kept only when they wrap the same values in the same
            // order and the first one still has the same settings.
            if (Values.Select(x => x.AnimationValue).SequenceEqual(animation.ActiveValues))
            {
                var vm = Values[0];
                if (vm.Animations == animations &&
                    vm.DefaultValue == defaultValue &&
                    vm.DefaultMin == defaultMin &&
                    vm.DefaultMax == defaultMax &&
                    vm.MinValue == animation.MinValue &&
                    vm.MaxValue == animation.MaxValue &&
                    vm.Delay == delay &&
                    vm.Unit == unit &&
                    vm.StringFormat == stringFormat &&
                    vm.Delta == delta)
                {
                    return;
                }
            }

            // Handlers are removed before disposal so the old view models stop raising events into
            // this instance.
            foreach (var vm in Values)
            {
                vm.BeginEdit -= Vm_BeginEdit;
                vm.EndEdit -= Vm_EndEdit;
                vm.PropertyChanged -= Vm_PropertyChanged;
                vm.Dispose();
            }

            var values = new List<AnimationValueSliderViewModel>();
            var i = 0;
            var count = animation.ActiveValues.Count();
            for (int j = 0; j < count; j++)
            {
                //初期値、最小値、最大値
                var defaultValue = this.defaultValue;
                var defaultMin = this.defaultMin;
                var defaultMax = this.defaultMax;
                var minValue = animation.MinValue;
                var maxValue = animation.MaxValue;

                // In 移動量指定 mode the second value gets a range that is symmetric around zero and a
                // default of 0. For example, a default range of 0 to 100 becomes −100 to 100, and
                // limits of −50 and 200 become −200 to 200.
                if (i == 1 && this.animation.AnimationType == AnimationType.移動量指定)
                {
                    var defaultAbsMax = Math.Max(Math.Abs(this.defaultMin), Math.Abs(this.defaultMax));
                    defaultValue = 0;
                    defaultMin = -defaultAbsMax;
                    defaultMax = defaultAbsMax;

                    var absMax = Math.Max(Math.Abs(minValue), Math.Abs(maxValue));
                    minValue = -absMax;
                    maxValue = absMax;
                }

                var vm = new AnimationValueSliderViewModel(animations, j, defaultValue, defaultMin, defaultMax, minValue, maxValue, delay, unit, stringFormat, delta);
                vm.BeginEdit += Vm_BeginEdit;
                vm.EndEdit += Vm_EndEdit;
                vm.PropertyChanged += Vm_PropertyChanged;
                // Passes on the stored editor info, so sliders created after SetEditorInfo still
                // receive it.
                vm.SetEditorInfo(editorInfo!);
                values.Add(vm);
                i++;
            }

            // The new list is assigned in one step, so bindings see a single change.
            Values = values.ToImmutableList();
        }

        private void Vm_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AnimationValueSliderViewModel.CurrentScale))
            {
                // Every slider gets the largest current scale as its minimum scale.
                // DefaultIfEmpty(1) keeps Max from throwing on an empty list. With scales 1 and 4,
                // every MinScale becomes 4.
                var max = Values.Select(x => x.CurrentScale).DefaultIfEmpty(1).Max();
                foreach (var item in Values)
                {
                    item.MinScale = max;
                }
            }
        }

        private void Vm_BeginEdit(object? sender, EventArgs e)
        {
            // The original sender is forwarded, so listeners can tell which value slider started
            // the edit.
            BeginEdit?.Invoke(sender, e);
        }

        private void Vm_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            // The info is stored for later rebuilds as well as passed to the current sliders.
            editorInfo = info;
            foreach (var vm in Values)
            {
                vm.SetEditorInfo(info);
            }

            OnPropertyChanged(nameof(CurrentPosition));
        }

        #region IDisposable

        /// <summary>
        /// Detaches from the animation and the curve, then disposes the value view models. The
        /// disposedValue flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    animation.PropertyChanged -= Animation_PropertyChanged;
                    if (isBezierChangedSubscribed)
                    {
                        animation.Bezier.Changed -= Bezier_Changed;
                        isBezierChangedSubscribed = false;
                    }
                    bezierGeometry = null;
                    foreach (var vm in Values)
                    {
                        vm.Dispose();
                    }
                    Values.Clear();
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
