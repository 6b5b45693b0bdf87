/*
 * Binds one slider to one active value of the first animation in an array, chosen by its position.
 * After each change it copies that animation onto the others in the array. It follows the
 * animation's key frames and the editor's current frame to work out whether this value belongs to
 * the segment under the playhead. It passes its edit begin and end to the parent and reports the
 * slider's scale so that the parent can align the scales of sibling sliders.
 */
using System.ComponentModel;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationValueSliderViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// Position within ActiveValues; it is also compared with the key-frame segment index in
        /// IsHighlighted.
        /// </summary>
        private readonly int animationValueIndex;
        /// <summary>
        /// The scale last reported by the slider; MinScale is set from outside to the largest scale
        /// among the siblings.
        /// </summary>
        private int currentScale = 1;
        private int minScale = 1;
        /// <summary>
        /// The KeyFrames instance currently subscribed, kept so that it can be unsubscribed when
        /// the animation swaps it out.
        /// </summary>
        private KeyFrames? keyFrames;
        private IEditorInfo? editorInfo;

        private bool disposedValue;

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
                // The other animations are copied from the first only when the value actually
                // changed.
                if (Set(() => AnimationValue.Value, value))
                {
                    foreach (var x in Animations.Where(x => x != Animation))
                    {
                        x.CopyFrom(Animation);
                    }
                }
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

        public bool IsHighlighted
        {
            get
            {
                // Not highlighted without key frames, for a type without key-frame support, before
                // SetEditorInfo, or when the current frame is negative or not below Length.
                if (Animation.KeyFrames is null || Animation.KeyFrames.Count == 0 || !Animation.AnimationType.IsKeyFrameSupported() || editorInfo is null || Animation.Length <= editorInfo.ItemPosition.Frame || editorInfo.ItemPosition.Frame < 0)
                {
                    return false;
                }
                // Boundaries are 0, each key frame and Length; the index of the last boundary at
                // or before the current frame is kept. With key frames 30 and 60, Length 90 and
                // frame 45, boundaries 0 and 30 qualify, so the index is 1 and the values at 1 and
                // 2 are highlighted.
                var index = new[] { 0 }.Concat([.. Animation.KeyFrames.Frames, Animation.Length])
                    .Select((frame, index) => (frame, index))
                    .Where(x => x.frame <= editorInfo.ItemPosition.Frame)
                    .Select(x => x.index).LastOrDefault();
                return animationValueIndex == index || animationValueIndex == index + 1;
            }
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AnimationValueSliderViewModel(Animation[] animations, int index, double defaultValue, double defaultMin, double defaultMax, double minValue, double maxValue, double delay, string unit, string stringFormat, double delta)
        {
            this.animationValueIndex = index;
            this.Animation = animations[0];
            // Skip followed by First throws if index is not below the number of active values.
            this.AnimationValue = Animation.ActiveValues.Skip(index).First();
            this.Animations = animations;
            this.Animation.PropertyChanged += Animation_PropertyChanged;
            // Attaches to the current key frames before any change event arrives.
            OnKeyFramesChanged();
            if (AnimationValue is not null)
            {
                this.AnimationValue.PropertyChanged += AnimationValue_PropertyChanged;
            }

            this.DefaultValue = defaultValue;
            this.DefaultMin = defaultMin;
            this.DefaultMax = defaultMax;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.Delay = delay;
            this.Unit = unit;
            this.StringFormat = stringFormat;
            this.Delta = delta;

            InvokeBeginEditCommand = new ActionCommand(
                _ => true,
                _ => BeginEdit?.Invoke(this, EventArgs.Empty)
            );
            InvokeEndEditCommand = new ActionCommand(
                _ => true,
                _ => EndEdit?.Invoke(this, EventArgs.Empty)
            );
            ScaleChangedCommand = new ActionCommand(
                _ => true,
                arg =>
                {
                    if (arg is not TextBoxSlider.ScaleChangedEventArgs e)
                    {
                        return;
                    }
                    // Other argument types are ignored. Storing the scale raises CurrentScale,
                    // which the parent listens for.
                    CurrentScale = e.Scale;
                }
            );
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
            if (e.PropertyName == nameof(Animation.MinValue))
            {
                OnPropertyChanged(nameof(MinValue));
                return;
            }
            if (e.PropertyName == nameof(Animation.MaxValue))
            {
                OnPropertyChanged(nameof(MaxValue));
                return;
            }
            // Key frames, type and length all change the highlight, and a new KeyFrames instance
            // needs to be subscribed again.
            if (e.PropertyName is nameof(Animation.KeyFrames) or nameof(Animation.AnimationType) or nameof(Animation.Length))
            {
                OnKeyFramesChanged();
            }
        }

        private void OnKeyFramesChanged()
        {
            // Detaching from the old instance stops a replaced KeyFrames from still raising
            // highlight updates.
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
        /// The highlight depends on the editor's current frame, so it is re-evaluated.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            this.editorInfo = info;
            OnPropertyChanged(nameof(IsHighlighted));
        }

        /// <summary>
        /// Removes the animation, value and key-frame subscriptions so that a disposed slider no
        /// longer reacts, only on the first call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.Animation.PropertyChanged -= Animation_PropertyChanged;
                    if (this.AnimationValue is not null)
                    {
                        this.AnimationValue.PropertyChanged -= AnimationValue_PropertyChanged;
                    }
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
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
