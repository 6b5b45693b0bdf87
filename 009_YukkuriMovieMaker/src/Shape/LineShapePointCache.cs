/*
 * Samples a line shape's control points at one frame into plain vectors, then turns that point
 * list into Direct2D geometry input: a polyline vertex array, or quadratic Bezier segments for an
 * open or closed curve. The curves use each inner point as a control point and end at midpoints
 * between neighbours, so they stay smooth.
 */
using System;
using System.Linq;
using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Shape
{
    internal record LineShapePointCache
    {
        public Vector2 Point { get; init; }

        public LineShapePointCache(LineShapePoint point, int frame, int length, int fps)
        {
            // Evaluates the animated X and Y at this frame so later geometry building works on
            // fixed coordinates.
            Point = new Vector2(
                (float)point.X.GetValue(frame, length, fps),
                (float)point.Y.GetValue(frame, length, fps));
        }


        public static Vector2[] ToLinearLinePoints(LineShapePointCache[] points, bool isClosed)
        {
            // Closed shapes get one extra slot so the first vertex repeats at the end; 3 points
            // closed give 4 vertices.
            var indexedPoints = new Vector2[points.Length + (isClosed ? 1 : 0)];

            for (int i = 0; i < points.Length; i++)
            {
                indexedPoints[i] = points[i].Point;
            }
            if (isClosed)
            {
                //最後の頂点は始点と同じ
                indexedPoints[^1] = points[0].Point;
            }

            return indexedPoints;
        }

        //https://stackoverflow.com/questions/2801717/manipulating-points-to-form-a-smooth-quadratic-b%c3%a9zier-curve
        public static QuadraticBezierSegment[] ToOpenQuadraticBezierSegments(LineShapePointCache[] points, out Vector2 startPoint)
        {
            startPoint = points[0].Point;
            // One segment per inner point, at least one, so two or more points are needed; 4
            // points give P0, via P1 to mid(P1,P2), via P2 to P3.
            var segments = new QuadraticBezierSegment[Math.Max(1, points.Length - 2)];
            // Each segment ends halfway to the next point, so neighbouring curves meet with the
            // same tangent.
            for (int i = 1; i < points.Length - 2; i++)
            {
                var p = points[i].Point;
                var q = points[i + 1].Point;
                segments[i - 1] = new()
                {
                    Point1 = p,
                    Point2 = p + (q - p) / 2,
                };
            }
            //最後のセグメント
            segments[^1].Point1 = points[^2].Point;
            // With only two points, the first point is the control point, which draws a straight
            // line.
            segments[^1].Point2 = points[^1].Point;

            return segments;
        }

        //https://stackoverflow.com/questions/46755308/how-to-draw-a-closed-beziers-curve
        public static QuadraticBezierSegment[] ToClosedQuadraticBezierSegments(LineShapePointCache[] points, out Vector2 startPoint)
        {
            //最初のセグメント
            startPoint = (points[0].Point + points[^1].Point) / 2;
            // Each of the n segments curves through point i toward the midpoint with point i+1,
            // wrapping around to the first point.
            var segments = new QuadraticBezierSegment[points.Length];
            for (int i = 0; i < points.Length - 1; i++)
            {
                var p = points[i].Point;
                var q = points[i + 1].Point;
                segments[i] = new()
                {
                    Point1 = p,
                    Point2 = (p + q) / 2,
                };
            }
            //最後のセグメント
            segments[^1].Point1 = points[^1].Point;
            // Ends at startPoint, closing the curve; 3 points end at mid(P0,P1), mid(P1,P2) and
            // mid(P2,P0).
            segments[^1].Point2 = (points[^1].Point + points[0].Point) / 2;

            return segments;
        }

    }
}
