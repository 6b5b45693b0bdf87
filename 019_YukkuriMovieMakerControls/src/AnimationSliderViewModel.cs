/*
 * Drives an animation editor that shows one slider per active value of an animation, plus a Bezier
 * curve preview. The first element of the given animation array is the one it reads, listens to
 * and edits. After a span change, a finished Bezier edit, a paste or a reset, every other array
 * element is made to match it through CopyFrom, so all the animations change together. A change to
 * the active values rebuilds the child slider view models. Their begin and end edit events are
 * passed on through this object's own events, and their scales are kept in step. SetEditorInfo
 * hands the editor's position down to the children and moves the preview marker.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationSliderViewModel : Bindable, IDisposable
    {

        /// <summary>
        /// Element 0 of animations: the only animation whose events are subscribed, and the source
        /// of every value this object reads.
        /// </summary>
        private readonly Animation animation;
        /// <summary>
        /// The whole set being edited; each element other than animation is overwritten from it
        /// with CopyFrom after an edit.
        /// </summary>
        private readonly Animation[] animations;

        private readonly double defaultValue;
        private readonly double defaultMin;
        private readonly double defaultMax;
        private readonly double delay;
        private readonly double delta;
        private readonly string unit;
        private readonly string stringFormat;
        private IEditorInfo? editorInfo;
        /// <summary>
        /// Starts empty and is replaced as a whole by UpdateAnimationValueViewModels, so a binding
        /// sees one change per rebuild.
        /// </summary>
        private ImmutableList<AnimationValueSliderViewModel> values = ImmutableList.Create<AnimationValueSliderViewModel>();
        private bool disposedValue;

        public AnimationType AnimationType => animation.AnimationType;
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
                // The other animations are synced only when Set reports that the span really
                // changed.
                if (Set(() => animation.Span, value))
                {
                    foreach (var x in animations.Where(x => x != animation))
                    {
                        x.CopyFrom(animation);
                    }
                }
            }
        }
        public bool IsBezier => animation.AnimationType.IsBeizer();

        public BezierAnimation Bezier => animation.Bezier;

        /// <summary>
        /// The curve is sized to the canvas minus 2 in each direction and a further 26 in width,
        /// and never below 1; a 100x50 canvas gives a 72x48 geometry, and a 10x1 canvas gives 1x1.
        /// </summary>
        public Geometry BezierGeometry => animation.Bezier.CreateGeometry(Math.Max(1, bezierPreviewCanvasSize.Width - 2 - 26), Math.Max(1, bezierPreviewCanvasSize.Height - 2));

        /// <summary>
        /// Starts at 1x1 so that the geometry and position have a positive size before the view
        /// reports its real size.
        /// </summary>
        private Size bezierPreviewCanvasSize = new Size(1, 1);
        public Size BezierPreviewCanvasSize
        {
            get => bezierPreviewCanvasSize;
            // BezierGeometry and CurrentPosition are derived from this size, so their change is
            // raised too.
            set => Set(ref bezierPreviewCanvasSize, value, nameof(BezierGeometry), nameof(CurrentPosition));
        }

        /// <summary>
        /// The elapsed fraction of the item times the usable width; at 2 s of an 8 s item on a
        /// 126-wide canvas this gives 0.25 * 100 = 25. It is 0 until SetEditorInfo has been called.
        /// </summary>
        public double CurrentPosition => editorInfo is not null ? (editorInfo.ItemPosition.Time.TotalSeconds / editorInfo.ItemDuration.Time.TotalSeconds) * Math.Max(1, BezierPreviewCanvasSize.Width - 26) : 0;

        public ICommand RaiseBezierBeginEditCommand { get; }
        public ICommand RaiseBezierEndEditCommand { get; }
        public ICommand CancelWheelCommand { get; }
        public ICommand CopyBezierCommand { get; }
        public ICommand PasteBezierCommand { get; }
        public ICommand ResetBezierCommand { get; }
        public ICommand UpdateBezierCommandCanExecuteCommand { get; }

        public ResizerViewModel ResizeViewModel { get; } = new ResizerViewModel(ControlSettings.Default.BezierAnimationEditor.EditorSize);

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AnimationSliderViewModel(Animation[] animations, double defaultValue, double defaultMin, double defaultMax, double delay, double delta, string unit, string stringFormat)
        {
            // Index 0 is the primary animation, so an empty array throws here.
            animation = animations[0];
            this.animations = animations;
            this.animation.PropertyChanged += Animation_PropertyChanged;

            this.defaultValue = defaultValue;
            this.defaultMin = defaultMin;
            this.defaultMax = defaultMax;
            this.delay = delay;
            this.delta = delta;
            this.unit = unit;
            this.stringFormat = stringFormat;

            // Any change to the curve redraws the preview.
            animation.Bezier.Changed += Bezier_Changed;

            RaiseBezierBeginEditCommand = new ActionCommand(
                _ => true,
                _ => BeginEdit?.Invoke(this, EventArgs.Empty)
            );
            // Ending a Bezier drag first copies the primary onto the others, then raises EndEdit,
            // so listeners see every animation already in sync.
            RaiseBezierEndEditCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    foreach(var x in animations.Where(x => x != animation))
                    {
                        x.CopyFrom(animation);
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
            );
            // Marks a mouse wheel event as handled so it is not routed on to other handlers; any
            // other argument is ignored.
            CancelWheelCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    if(x is not MouseWheelEventArgs e)
                    {
                        return;
                    }
                    e.Handled = true;
                }
            );
            // After copying, the paste command is told to re-query CanExecute, because the
            // clipboard may now hold a curve.
            CopyBezierCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    DataObjectFormatHandler.CopyBezierAnimation(Bezier);
                    ((ActionCommand)PasteBezierCommand).RaiseCanExecuteChanged();
                }
            );
            // CanExecute reads the clipboard each time it is queried. If no curve can be read,
            // execution stops before any edit event is raised.
            PasteBezierCommand = new ActionCommand(
                _ => DataObjectFormatHandler.FromClipboard().HasBezierAnimation(),
                _ =>
                {
                    var bezier = DataObjectFormatHandler.FromClipboard().GetBezierAnimation();
                    if(bezier is null)
                    {
                        return;
                    }
                    // The paste is wrapped in BeginEdit and EndEdit so that it counts as one edit,
                    // and the other animations are synced before EndEdit.
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                    animation.Bezier.CopyFrom(bezier);
                    foreach (var x in animations.Where(x => x != animation))
                    {
                        x.CopyFrom(animation);
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
            );
            ResetBezierCommand = new ActionCommand(
               _ => true,
               _ =>
               {
                   BeginEdit?.Invoke(this, EventArgs.Empty);
                   // Reset replaces the curve's points with the default set and follows the same
                   // begin, sync and end order as paste.
                   animation.Bezier.Points = BezierAnimationPoint.CreateDefaultPoints();
                   foreach (var x in animations.Where(x => x != animation))
                   {
                       x.CopyFrom(animation);
                   }
                   EndEdit?.Invoke(this, EventArgs.Empty);
               }
            );
            // Lets the view ask for the paste availability to be refreshed, for example when the
            // clipboard may have changed elsewhere.
            UpdateBezierCommandCanExecuteCommand = new ActionCommand(
                _ => true,
                _ => ((ActionCommand)PasteBezierCommand).RaiseCanExecuteChanged()
            );

            UpdateAnimationValueViewModels();
        }

        private void Bezier_Changed(object? sender, EventArgs e)
        {
            OnPropertyChanged(nameof(BezierGeometry));
        }

        /// <summary>
        /// A change to the active values rebuilds the sliders. A type change refreshes the two
        /// properties derived from the type.
        /// </summary>
        private void Animation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Animation.ActiveValues))
            {
                UpdateAnimationValueViewModels();
            }
            if (e.PropertyName == nameof(Animation.AnimationType))
            {
                OnPropertyChanged(nameof(AnimationType));
                OnPropertyChanged(nameof(IsBezier));
            }
        }

        private void UpdateAnimationValueViewModels()
        {
            // The rebuild is skipped when the children already wrap the same AnimationValue
            // instances in the same order and the first child's settings still match this object's
            // and the animation's min and max. Otherwise every child is dropped and made again.
            if (Values.Select(x => x.AnimationValue).SequenceEqual(animation.ActiveValues))
            {
                var vm = Values[0];
                if (
                    vm.Animations == this.animations &&
                    vm.DefaultValue == this.defaultValue &&
                    vm.DefaultMin == this.defaultMin &&
                    vm.DefaultMax == this.defaultMax &&
                    vm.MinValue == this.animation.MinValue &&
                    vm.MaxValue == this.animation.MaxValue &&
                    vm.Delay == this.delay &&
                    vm.Unit == this.unit &&
                    vm.StringFormat == this.stringFormat &&
                    vm.Delta == this.delta
                    )
                {
                    return;
                }
            }

            // Handlers are removed before disposal so that the old children stop forwarding edits
            // and scale changes.
            foreach (var vm in Values)
            {
                vm.BeginEdit -= Vm_BeginEdit;
                vm.EndEdit -= Vm_EndEdit;
                vm.PropertyChanged -= Vm_PropertyChanged;
                vm.Dispose();
            }

            var list = new List<AnimationValueSliderViewModel>();
            var index = 0;
            foreach (var _ in animation.ActiveValues)
            {
                var defaultValue = this.defaultValue;
                var defaultMin = this.defaultMin;
                var defaultMax = this.defaultMax;
                var minValue = animation.MinValue;
                var maxValue = animation.MaxValue;
                // The second value of an Angle animation gets ranges made symmetric around zero.
                // With defaults 0..360 it gets a default of 0 and -360..360; with limits -10..720
                // it gets -720..720.
                if (index == 1 && animation.AnimationType == AnimationType.Angle)
                {
                    var defaultAbsMax = Math.Max(Math.Abs(defaultMin), Math.Abs(defaultMax));
                    defaultValue = 0;
                    defaultMin = -defaultAbsMax;
                    defaultMax = defaultAbsMax;

                    var absMax = Math.Max(Math.Abs(minValue), Math.Abs(maxValue));
                    minValue = -absMax;
                    maxValue = absMax;
                }
                var vm = new AnimationValueSliderViewModel(
                    animations, index, defaultValue, defaultMin, defaultMax,
                    minValue, maxValue, delay, unit, stringFormat, delta
                );
                vm.BeginEdit += Vm_BeginEdit;
                vm.EndEdit += Vm_EndEdit;
                vm.PropertyChanged += Vm_PropertyChanged;
                // Each new child receives the editor info stored so far, so a rebuild keeps its
                // highlighting.
                vm.SetEditorInfo(editorInfo);
                list.Add(vm);
                index++;
            }
            // One assignment of a new immutable list raises a single Values change.
            Values = [.. list];
        }

        private void Vm_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // When any child's scale changes, every child's MinScale is set to the largest scale;
            // with scales 1, 10 and 100 all of them get 100. DefaultIfEmpty gives 1 for an empty
            // list. Setting MinScale raises MinScale, not CurrentScale, so this does not loop.
            if (e.PropertyName == nameof(AnimationValueSliderViewModel.CurrentScale))
            {
                var scale = Values.Select(x => x.CurrentScale).DefaultIfEmpty(1).Max();

                foreach (var x in Values)
                {
                    x.MinScale = scale;
                }
            }
        }

        /// <summary>
        /// Passed on with the child as the sender, so listeners can tell which slider is being
        /// edited.
        /// </summary>
        private void Vm_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(sender, e);
        }

        private void Vm_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }

        /// <summary>
        /// Stored as well as passed on, so children made by a later rebuild also receive it.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            this.editorInfo = info;
            foreach (var vm in Values)
            {
                vm.SetEditorInfo(info);
            }
            OnPropertyChanged(nameof(CurrentPosition));
        }

        /// <summary>
        /// Removes both subscriptions on the primary animation and disposes the children, only on
        /// the first call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    animation.PropertyChanged -= Animation_PropertyChanged;
                    animation.Bezier.Changed -= Bezier_Changed;
                    foreach (var vlm in Values)
                    {
                        vlm.Dispose();
                    }
                    Values.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
