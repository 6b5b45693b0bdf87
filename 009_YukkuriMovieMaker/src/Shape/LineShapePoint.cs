using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    /// <summary>
    /// One point of a line shape.
    /// </summary>
    public class LineShapePoint : Animatable
    {
        [Display(Name = nameof(Texts.LineShapePointXName), Description = nameof(Texts.LineShapePointXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.LineShapePointYName), Description = nameof(Texts.LineShapePointYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        public LineShapePoint()
        {
        }

        public LineShapePoint(double x, double y)
        {
            X.ActiveValues.First().Value = x;
            Y.ActiveValues.First().Value = y;
        }

        /// <summary>
        /// Plain points at the current positions of the given points (their first values), e.g.
        /// when a bezier line turns back into a straight one and its handles are dropped.
        /// </summary>
        public static IEnumerable<LineShapePoint> FromPoints(IEnumerable<LineShapePoint> points)
        {
            return points.Select(p => new LineShapePoint(p.X.GetValue(0, 1, 30), p.Y.GetValue(0, 1, 30)));
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y];
    }
}
