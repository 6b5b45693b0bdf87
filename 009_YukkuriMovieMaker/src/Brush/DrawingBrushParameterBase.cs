using System.ComponentModel.DataAnnotations;
using System.Numerics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// A brush that draws a pattern, which can be moved and turned.
    /// </summary>
    public abstract class DrawingBrushParameterBase : BrushParameterBase
    {
        /// <summary>
        /// The slider covers ±500 px, but typed or animated values may go to ±100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.BrushParameterDrawGroupName), Name = nameof(Texts.BrushParameterX), Description = nameof(Texts.BrushParameterX), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.BrushParameterDrawGroupName), Name = nameof(Texts.BrushParameterY), Description = nameof(Texts.BrushParameterY), ResourceType = typeof(Texts), Order = 110)]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.BrushParameterDrawGroupName), Name = nameof(Texts.BrushParameterAngle), Description = nameof(Texts.BrushParameterAngle), ResourceType = typeof(Texts), Order = 130)]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -36000, 36000);

        /// <summary>
        /// Turns by Angle, then moves by X and Y.
        /// </summary>
        public virtual Matrix3x2 CreateBrushMatrix(TimelineItemSourceDescription desc)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            // System.Numerics multiplies row vectors, so A * B applies A first: the pattern turns
            // about the origin, then moves. Degrees become radians, e.g. 90 gives π/2.
            return Matrix3x2.CreateRotation((float)(Angle.GetValue(frame, length, fps) * Math.PI / 180))
                * Matrix3x2.CreateTranslation((float)X.GetValue(frame, length, fps), (float)Y.GetValue(frame, length, fps));
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Angle];
    }

    /// <summary>
    /// A drawn brush that can also be zoomed and stretched.
    /// </summary>
    public abstract class ScalableDrawingBrushParameterBase : DrawingBrushParameterBase
    {
        [Display(GroupName = nameof(Texts.BrushParameterDrawGroupName), Name = nameof(Texts.BrushParameterZoom), Description = nameof(Texts.BrushParameterZoom), ResourceType = typeof(Texts), Order = 120)]
        [AnimationSlider("F1", "%", 0, 400)]
        public Animation Zoom { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.BrushParameterDrawGroupName), Name = nameof(Texts.BrushParameterAspect), Description = nameof(Texts.BrushParameterAspect), ResourceType = typeof(Texts), Order = 125)]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Aspect { get; } = new Animation(0, -100, 100);

        /// <summary>
        /// Scales by Zoom (Aspect above 0 narrows X, below 0 narrows Y), then turns and moves.
        /// </summary>
        public override Matrix3x2 CreateBrushMatrix(TimelineItemSourceDescription desc)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            // Zoom 200 and Aspect 50 give zoom 2 and aspect 0.5, so sx = 1 and sy = 2. Aspect -50
            // gives sx = 2 and sy = 1. Aspect ±100 collapses one axis to 0.
            var zoom = Zoom.GetValue(frame, length, fps) / 100;
            var aspect = Aspect.GetValue(frame, length, fps) / 100;
            var sx = zoom * (aspect > 0 ? 1 - aspect : 1);
            var sy = zoom * (aspect < 0 ? 1 + aspect : 1);
            // Scaling comes before the base rotation and move, so stretching follows the pattern's
            // own axes and X and Y are not scaled.
            return Matrix3x2.CreateScale((float)sx, (float)sy) * base.CreateBrushMatrix(desc);
        }

        /// <summary>
        /// Keeps the base's X, Y and Angle and adds Zoom and Aspect.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), Zoom, Aspect];
    }
}
