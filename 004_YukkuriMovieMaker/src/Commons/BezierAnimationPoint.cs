using System.Collections.Immutable;
using System.Numerics;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// One anchor of a <see cref="BezierAnimation"/> curve: the anchor in the unit square and its
    /// two control points relative to the anchor.
    /// </summary>
    public class BezierAnimationPoint : UndoRedoable
    {
        Vector2 point, controlPoint1, controlPoint2;

        public Vector2 Point { get => point; set => Set(ref point, value); }
        public Vector2 ControlPoint1 { get => controlPoint1; set => Set(ref controlPoint1, value); }
        public Vector2 ControlPoint2 { get => controlPoint2; set => Set(ref controlPoint2, value); }

        public BezierAnimationPoint()
        {
        }

        public BezierAnimationPoint(Vector2 point) : this(point, Vector2.Zero, Vector2.Zero)
        {
        }

        public BezierAnimationPoint(Vector2 point, Vector2 controlPoint1, Vector2 controlPoint2)
        {
            this.point = point;
            this.controlPoint1 = controlPoint1;
            this.controlPoint2 = controlPoint2;
        }

        public BezierAnimationPoint GetClone() => new(point, controlPoint1, controlPoint2);

        public static BezierAnimationPoint CreateStart() => new(new Vector2(0, 0), Vector2.Zero, new Vector2(1f / 3, 1f / 3));
        public static BezierAnimationPoint CreateEnd() => new(new Vector2(1, 1), new Vector2(-1f / 3, -1f / 3), Vector2.Zero);
        public static ImmutableList<BezierAnimationPoint> CreateDefaultPoints() => [CreateStart(), CreateEnd()];
    }
}
