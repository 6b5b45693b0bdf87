using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Shape
{
    /// <summary>
    /// A cubic bezier point's values at one frame: the handle runs along Angle, ControlPoint1
    /// Length1 before the point and ControlPoint2 Length2 after it.
    /// </summary>
    internal record CubicBezierLineShapePointCache : LineShapePointCache
    {
        public double Angle { get; init; }
        public Vector2 ControlPoint1 { get; init; }
        public Vector2 ControlPoint2 { get; init; }

        public CubicBezierLineShapePointCache(CubicBezierLineShapePoint point, int frame, int length, int fps) : base(point, frame, length, fps)
        {
            Angle = point.Angle.GetValue(frame, length, fps);
            var direction = new Vector2(MathF.Cos((float)(Angle / 180 * Math.PI)), MathF.Sin((float)(Angle / 180 * Math.PI)));
            ControlPoint1 = Point - direction * (float)point.Length1.GetValue(frame, length, fps);
            ControlPoint2 = Point + direction * (float)point.Length2.GetValue(frame, length, fps);
        }

        /// <summary>
        /// One segment between each pair of neighbours, plus one back to the first point when closed.
        /// </summary>
        public static BezierSegment[] ToBezierSegments(CubicBezierLineShapePointCache[] points, bool isClosed, out Vector2 startPoint)
        {
            startPoint = points.Length > 0 ? points[0].Point : default;
            var count = points.Length < 2 ? 0 : points.Length - 1 + (isClosed ? 1 : 0);
            var segments = new BezierSegment[count];
            for (int i = 0; i < count; i++)
            {
                var from = points[i];
                var to = points[(i + 1) % points.Length];
                segments[i] = new BezierSegment(from.ControlPoint2, to.ControlPoint1, to.Point);
            }
            return segments;
        }
    }
}
