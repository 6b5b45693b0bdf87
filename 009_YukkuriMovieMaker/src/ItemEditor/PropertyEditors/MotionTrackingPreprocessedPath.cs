using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// The result of a motion-tracking analysis: one rect per item frame (centre-origin canvas
    /// coordinates), the target that was analysed and the chosen tracking algorithm. IsEditing is
    /// true while the analyzer is open and is neither saved nor undone.
    /// </summary>
    public class MotionTrackingPreprocessedPath : UndoRedoable
    {
        public MotionTrackingTarget Target { get => target; set => Set(ref target, value); }
        MotionTrackingTarget target = MotionTrackingTarget.Background;

        public int AlgorithmIndex { get => algorithmIndex; set => Set(ref algorithmIndex, value); }
        int algorithmIndex;

        public ImmutableList<MotionTrackingRect> Rects
        {
            get => rects;
            set
            {
                var old = rects;
                if (Set(ref rects, value))
                {
                    UnSubscribeChildUndoRedoable(old);
                    SubscribeChildUndoRedoable(value);
                }
            }
        }
        ImmutableList<MotionTrackingRect> rects = [];

        [JsonIgnore]
        public bool IsEditing
        {
            get => isEditing;
            set
            {
                if (isEditing == value) return;
                isEditing = value;
                OnPropertyChanged(nameof(IsEditing));
            }
        }
        bool isEditing;
    }

    /// <summary>
    /// One tracked rectangle; edges are in canvas coordinates with the origin at the canvas centre.
    /// IsTracking is false for frames whose rect was copied from a neighbour after tracking was lost.
    /// </summary>
    public class MotionTrackingRect : UndoRedoable
    {
        [Display(Name = nameof(Texts.MotionTrackingRectLeftName), Description = nameof(Texts.MotionTrackingRectLeftDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        public double Left { get => left; set => Set(ref left, value, nameof(Left), nameof(Width)); }
        double left;
        [Display(Name = nameof(Texts.MotionTrackingRectTopName), Description = nameof(Texts.MotionTrackingRectTopDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        public double Top { get => top; set => Set(ref top, value, nameof(Top), nameof(Height)); }
        double top;
        [Display(Name = nameof(Texts.MotionTrackingRectRightName), Description = nameof(Texts.MotionTrackingRectRightDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        public double Right { get => right; set => Set(ref right, value, nameof(Right), nameof(Width)); }
        double right;
        [Display(Name = nameof(Texts.MotionTrackingRectBottomName), Description = nameof(Texts.MotionTrackingRectBottomDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "px", -500, 500)]
        public double Bottom { get => bottom; set => Set(ref bottom, value, nameof(Bottom), nameof(Height)); }
        double bottom;

        [JsonIgnore]
        public double Width => Right - Left;
        [JsonIgnore]
        public double Height => Bottom - Top;

        public bool IsTracking { get => isTracking; set => Set(ref isTracking, value); }
        bool isTracking;

        public MotionTrackingRect() { }

        public MotionTrackingRect(double left, double top, double right, double bottom, bool isTracking)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            this.isTracking = isTracking;
        }

        public MotionTrackingRect Clone() => new(Left, Top, Right, Bottom, IsTracking);
    }
}
