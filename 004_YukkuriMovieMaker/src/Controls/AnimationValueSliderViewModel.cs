/*
 * Backs a slider bound to one value of an animation: it mirrors edits into a group of animations
 * and tells the view when to highlight the slider. The constructor takes the first animation as
 * the source and picks the value at the given position among its active values. It then subscribes
 * to change events on that animation, on the value and on the current key frame collection, and
 * each one raises property notifications so bindings refresh. Writing Value copies the whole
 * source animation into every other animation in the array. IsHighlighted stays false until
 * SetEditorInfo supplies the playhead, and Dispose removes the subscriptions.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationValueSliderViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// Position of the edited value among the active values; IsHighlighted also compares it
        /// with the key frame segment that holds the playhead.
        /// </summary>
        private readonly int animationValueIndex;
        /// <summary>
        /// The collection currently subscribed to, kept so its handler can be detached when
        /// Animation.KeyFrames is replaced or the model is disposed.
        /// </summary>
        private KeyFrames? keyFrames;
        private IEditorInfo? editorInfo;
        private int currentScale = 1;
        private int minScale = 1;
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        public Animation[] Animations { get; }
        public Animation Animation { get; }
        public AnimationValue AnimationValue { get; }
        public int CurrentScale
        {
            get => currentScale;
            set => Set(ref currentScale, value);
        }
        public int MinScale
        {
            get => minScale;
            set => Set(ref minScale, value);
        }
        public double Value
        {
            get => AnimationValue.Value;
            set
            {
                // Set reports whether the value actually changed, so the other animations are only
                // overwritten after a real edit; the source itself is skipped.
                if (Set(() => AnimationValue.Value, value))
                {
                    foreach (var item in Animations.Where(x => x != this.Animation))
                    {
                        item.CopyFrom(this.Animation);
                    }
                }
            }
        }
        public bool IsHighlighted
        {
            get
            {
                // No highlight without key frames, without key frame support, before
                // SetEditorInfo, or when the playhead lies before the item or at or beyond its
                // length.
                if (Animation.KeyFrames is null || Animation.KeyFrames.Count == 0 || !AnimationTypeEx.IsKeyFrameSupported(Animation.AnimationType) || editorInfo == null || Animation.Length <= editorInfo.ItemPosition.Frame || editorInfo.ItemPosition.Frame < 0)
                {
                    return false;
                }
                // Builds the segment boundaries 0, each key frame, Length and takes the index of
                // the last boundary at or before the playhead. For example, with frames 30 and 60,
                // Length 90 and the playhead at 45, the boundaries are 0, 30, 60, 90, and 45
                // passes 0 and 30, so the index is 1.
                var index =
                    new[] { 0 }
                    .Concat([.. Animation.KeyFrames.Frames, Animation.Length])
                    .Select((frame, index) => (frame, index))
                    .Where(x => x.frame <= editorInfo.ItemPosition.Frame)
                    .Select(x => x.index)
                    .LastOrDefault();
                // The values at index and index + 1 bound the playhead's segment, so in the
                // example above the sliders for values 1 and 2 light up.
                return animationValueIndex == index || animationValueIndex == index + 1;
            }
        }
        public double MinValue { get; }
        public double MaxValue { get; }
        public double DefaultValue { get; }
        public double DefaultMax { get; }
        public double DefaultMin { get; }
        public double Delay { get; }
        public double Delta { get; }
        public string StringFormat { get; }
        public string Unit { get; }
        public ICommand InvokeBeginEditCommand { get; }
        public ICommand InvokeEndEditCommand { get; }
        public ICommand ScaleChangedCommand { get; }
        public AnimationValueSliderViewModel(Animation[] animations, int index, double defaultValue, double defaultMin, double defaultMax, double minValue, double maxValue, double delay, string unit, string stringFormat, double delta)
        {
            animationValueIndex = index;
            Animation = animations[0];
            // Throws if index is past the last active value.
            AnimationValue = Animation.ActiveValues.Skip(index).First();
            Animations = animations;
            Animation.PropertyChanged += Animation_PropertyChanged;
            // Hooks the initial key frame collection and raises the first IsHighlighted
            // notification.
            OnKeyFramesChanged();
            AnimationValue.PropertyChanged += AnimationValue_PropertyChanged;
            DefaultValue = defaultValue;
            DefaultMin = defaultMin;
            DefaultMax = defaultMax;
            MinValue = minValue;
            MaxValue = maxValue;
            Delay = delay;
            Unit = unit;
            StringFormat = stringFormat;
            Delta = delta;
            InvokeBeginEditCommand = new ActionCommand(_ => true, _ => BeginEdit?.Invoke(this, EventArgs.Empty));
            InvokeEndEditCommand = new ActionCommand(_ => true, _ => EndEdit?.Invoke(this, EventArgs.Empty));
            // Arguments that are not scale-change event args are ignored, leaving CurrentScale
            // unchanged.
            ScaleChangedCommand = new ActionCommand(_ => true, arg =>
            {
                if (arg is not TextBoxSlider.ScaleChangedEventArgs e)
                {
                    return;
                }
                CurrentScale = e.Scale;
            });
        }

        private void AnimationValue_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AnimationValue.Value))
            {
                OnPropertyChanged(nameof(Value));
            }
        }

        private void Animation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Animation.MinValue):
                    OnPropertyChanged(nameof(MinValue));
                    break;
                case nameof(Animation.MaxValue):
                    OnPropertyChanged(nameof(MaxValue));
                    break;
                // Any of these can change the segment boundaries, so the collection is re-hooked
                // and the highlight is re-evaluated.
                case nameof(Animation.KeyFrames):
                case nameof(Animation.AnimationType):
                case nameof(Animation.Length):
                    OnKeyFramesChanged();
                    break;
            }
        }
        private void OnKeyFramesChanged()
        {
            // Detaching first means a replaced collection stops refreshing the highlight, and
            // re-hooking the same instance never adds the handler twice.
            if (keyFrames is not null)
            {
                keyFrames.KeyFramesChanged -= KeyFrames_KeyFramesChanged;
            }
            keyFrames = Animation.KeyFrames;
            if (keyFrames is not null)
            {
                keyFrames.KeyFramesChanged += KeyFrames_KeyFramesChanged;
            }
            OnPropertyChanged(nameof(IsHighlighted));
        }

        private void KeyFrames_KeyFramesChanged(object? sender, KeyFramesChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsHighlighted));
        }

        /// <summary>
        /// Needed before IsHighlighted can return true, since the playhead position comes from this
        /// object.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            this.editorInfo = info;
            OnPropertyChanged(nameof(IsHighlighted));
        }

        #region IDisposable
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Animation.PropertyChanged -= Animation_PropertyChanged;
                    AnimationValue?.PropertyChanged -= AnimationValue_PropertyChanged;
                    if (keyFrames is not null)
                    {
                        keyFrames.KeyFramesChanged -= KeyFrames_KeyFramesChanged;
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
}
