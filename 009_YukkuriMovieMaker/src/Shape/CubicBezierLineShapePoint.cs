/*
 * Holds a line point with an animatable tangent angle and two handle lengths, and builds such
 * points from plain ones. FromPoints pairs each point with its neighbours, derives the angle and
 * lengths from their positions and passes them to the copying constructor. GetAnimatables adds the
 * three values to the base list.
 */
using System.ComponentModel.DataAnnotations;
using System.Numerics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    public class CubicBezierLineShapePoint : LineShapePoint
    {
        /// <summary>
        /// 角度
        /// </summary>
        [Display(Name = nameof(Texts.CubicBezierLineShapePointAngleName), Description = nameof(Texts.CubicBezierLineShapePointAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// 長さ
        /// </summary>
        [Display(Name = nameof(Texts.CubicBezierLineShapePointLength1Name), Description = nameof(Texts.CubicBezierLineShapePointLength1Desc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Length1 { get; } = new Animation(25, 0, 100000);
        /// <summary>
        /// 長さ
        /// </summary>
        [Display(Name = nameof(Texts.CubicBezierLineShapePointLength2Name), Description = nameof(Texts.CubicBezierLineShapePointLength2Desc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Length2 { get; } = new Animation(25, 0, 100000);

        public CubicBezierLineShapePoint()
        {
        }

        /// <summary>
        /// Copies X and Y from point, then writes the given angle and lengths into the first active
        /// value of each animation.
        /// </summary>
        public CubicBezierLineShapePoint(LineShapePoint point, double angle, double lengthA, double lengthB)
        {
            X.CopyFrom(point.X);
            Y.CopyFrom(point.Y);
            Angle.ActiveValues.First().Value = angle;
            Length1.ActiveValues.First().Value = lengthA;
            Length2.ActiveValues.First().Value = lengthB;
        }

        public static IEnumerable<LineShapePoint> FromPoints(IEnumerable<LineShapePoint> points)
        {
            // Pairs each point with its predecessor, and the first point with itself.
            // points.First() runs here rather than lazily, so an empty sequence throws
            // InvalidOperationException.
            var prevs = points.Zip(new[] { points.First() }.Concat(points));
            var nexts = new List<LineShapePoint>();
            // Successors, with the last point acting as its own next.
            nexts.AddRange(points.Skip(1));
            nexts.Add(points.Last());

            return prevs.Zip(nexts, (x, next) => (x.First, x.Second, next)).Select((x, index) =>
            {
                var (current, prev, next) = x;
                var c = new Vector2((float)current.X.GetValue(0, 1, 30), (float)current.Y.GetValue(0, 1, 30));
                var p = new Vector2((float)prev.X.GetValue(0, 1, 30), (float)prev.Y.GetValue(0, 1, 30));
                var n = new Vector2((float)next.X.GetValue(0, 1, 30), (float)next.Y.GetValue(0, 1, 30));
                // The tangent runs from prev to next. For example, prev (0,0), current (30,0) and
                // next (30,40) give atan2(40,30) ≈ 53.1°, lengthA 30/3 = 10 and lengthB 40/3 ≈
                // 13.3.
                var angle = Math.Atan2(n.Y - p.Y, n.X - p.X) * 180 / double.Pi;
                var lengthA = (p - c).Length() / 3;
                var lengthB = (n - c).Length() / 3;
                // An end point has a zero-length side because its neighbour is itself, so that
                // side copies the other one. A lone point ends with both lengths 0 and angle 0.
                if (index == 0)
                    lengthA = lengthB;
                if (index == points.Count() - 1)
                    lengthB = lengthA;
                return new CubicBezierLineShapePoint(current, angle, lengthA, lengthB);
            });
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            var list = new List<IAnimatable>();
            list.AddRange(base.GetAnimatables());
            list.Add(Angle);
            list.Add(Length1);
            list.Add(Length2);
            return list;
        }
    }
}
