/*
 * Models an easing curve as a chain of Bezier points in the unit square: it maps a rate in [0,1]
 * to an output value and draws the same curve. GetAnimation solves each cubic segment's X for the
 * rate and returns its Y, and CreateGeometry traces the segments as WPF path geometry. When
 * IsQuadratic is set, both methods first rebuild the points with ToQuadraticPoints. Changed fires
 * when the point list, the flag or any point's properties change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Media;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons
{
    public class BezierAnimation : UndoRedoable
    {
        /// <summary>
        /// The field initializer bypasses the Points setter, so the constructor has to subscribe to
        /// these default points itself.
        /// </summary>
        ImmutableList<BezierAnimationPoint> points = BezierAnimationPoint.CreateDefaultPoints();
        public event EventHandler? Changed;

        public ImmutableList<BezierAnimationPoint> Points
        {
            get => points;
            set
            {
                var oldPoints = points;
                // Handlers move only when Set reports a change: points dropped from the list are
                // unsubscribed and new ones subscribed, matched with the default equality
                // comparer.
                if (Set(ref points, value))
                {
                    foreach (var item in oldPoints.Except(points).ToList())
                    {
                        item.PropertyChanged -= Point_PropertyChanged;
                    }
                    foreach (var item in points.Except(oldPoints).ToList())
                    {
                        item.PropertyChanged += Point_PropertyChanged;
                    }

                    Changed?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        bool isQuadratic;

        public bool IsQuadratic
        {
            get => isQuadratic;
            set
            {
                if (Set(ref isQuadratic, value))
                {
                    Changed?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public BezierAnimation()
        {
            foreach (var item in Points)
            {
                item.PropertyChanged += Point_PropertyChanged;
            }
        }

        private void Point_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public BezierAnimation GetClone()
        {
            var result = new BezierAnimation();

            result.CopyFrom(this);

            return result;
        }

        public void CopyFrom(BezierAnimation other)
        {
            if (other is null) return;

            // Points pass through GetClone rather than being shared, and assigning through Points
            // sets up this instance's own subscriptions.
            Points = [.. other.Points.Select(x => x.GetClone())];
            IsQuadratic = other.isQuadratic;
        }

        /// <summary>
        /// Turns the curve half a turn about the square's centre, so f(t) becomes 1 - f(1 - t):
        /// the points run backwards and each point's two control points swap sides.
        /// </summary>
        public void Reverse()
        {
            Points = [.. Points.Reverse().Select(x => new BezierAnimationPoint(Vector2.One - x.Point, -x.ControlPoint2, -x.ControlPoint1))];
        }

        public double GetAnimation(double rate)
        {
            if (IsQuadratic)
            {
                var quadraticPoints = ToQuadraticPoints(Points);

                return GetAnimation(quadraticPoints, rate);
            }
            else
            {
                return GetAnimation(Points, rate);
            }
        }

        static double GetAnimation(IReadOnlyList<BezierAnimationPoint> points, double rate)
        {
            // With fewer than two points the rate comes back unchanged; rates at or outside 0 and
            // 1 return the first or last point's Y.
            if (points is null || points.Count < 2) return rate;

            if (rate <= 0) return points[0].Point.Y;
            if (rate >= 1) return points[^1].Point.Y;

            for (int i = 0; i < points.Count - 1; i++)
            {
                var point1 = points[i];
                var point2 = points[i + 1];

                // Uses the first segment whose X span contains the rate; if none does, the loop
                // ends and the rate is returned as is.
                if (rate < point1.Point.X || rate > point2.Point.X) continue;

                var start = point1.Point;
                var control1 = point1.Point + point1.ControlPoint2;
                var control2 = point2.Point + point2.ControlPoint1;
                var end = point2.Point;

                // Limits how far each control point's X can pass the segment's far end, which
                // keeps X(t) closer to monotonic for the solve below.
                if (control1.X > end.X)
                {
                    control1.X = end.X;
                }
                if (control2.X < start.X)
                {
                    control2.X = start.X;
                }

                // These are the power-basis coefficients of X(t) = a t³ + b t² + c t + start.X;
                // with d = start.X - rate, the root is the t whose X equals the rate.
                double a = -start.X + 3 * control1.X - 3 * control2.X + end.X;
                double b = 3 * start.X - 6 * control1.X + 3 * control2.X;
                double c = -3 * start.X + 3 * control1.X;
                var d = start.X - rate;

                // Newton's method starts from the linear guess and takes at most five steps,
                // clamping t after each. Example: start (0,0), end (1,1) and zero offsets give a =
                // -2, b = 3, c = 0; at rate 0.5, t = 0.5 already gives f = 0, and Y = 0.375 +
                // 0.125 = 0.5.
                var t = (rate - start.X) / (end.X - start.X);
                t = System.Math.Clamp(t, 0, 1);

                const double threshold = 1e-6;

                for (int j = 0; j < 5; j++)
                {
                    var f = ((a * t + b) * t + c) * t + d;
                    var df = (3 * a * t + 2 * b) * t + c;
                    if (System.Math.Abs(df) < threshold)
                    {
                        break;
                    }
                    t -= f / df;
                    t = System.Math.Clamp(t, 0, 1);
                }
                var mt = 1 - t;
                // Evaluates the Bernstein form of Y at the solved t.
                return mt * mt * mt * start.Y + 3 * mt * mt * t * control1.Y + 3 * mt * t * t * control2.Y + t * t * t * end.Y;
            }
            return rate;
        }

        public Geometry CreateGeometry(double width, double height)
        {
            if (isQuadratic)
            {
                var quadraticPoints = ToQuadraticPoints(Points);

                return CreateGeometry(quadraticPoints, width, height);
            }
            else
            {
                return CreateGeometry(Points, width, height);
            }
        }

        /// <summary>
        /// Rebuilds n points (n ≥ 3) as n - 1 cubic points tracing a chain of quadratic curves
        /// whose control points are the original interior points. The joins sit at midpoints
        /// between interior points, with the ends kept, and each cubic control lies two thirds of
        /// the way toward the quadratic control. Three points p0, p1, p2 give one curve from p0 to
        /// p2 bent toward p1.
        /// </summary>
        static List<BezierAnimationPoint> ToQuadraticPoints(ImmutableList<BezierAnimationPoint> points)
        {
            switch (points.Count)
            {
                case < 2:
                    return [BezierAnimationPoint.CreateStart(), BezierAnimationPoint.CreateEnd()];
                case 2:
                    return [new(points[0].Point), new(points[1].Point)];
            }

            var result = new List<BezierAnimationPoint>();

            for (int i = 0; i < points.Count - 1; i++)
            {
                var start = points[i];
                var end = points[i + 1];

                Vector2 mid;
                Vector2 control1;
                Vector2 control2;

                if (i == 0)
                {
                    mid = start.Point;
                    control1 = Vector2.Zero;
                    control2 = (end.Point - start.Point) * 2 / 3;
                }
                else if (i == points.Count - 2)
                {
                    mid = end.Point;
                    control1 = (start.Point - end.Point) * 2 / 3;
                    control2 = Vector2.Zero;
                }
                else
                {
                    mid = (start.Point + end.Point) / 2;
                    control1 = (start.Point - mid) * 2 / 3;
                    control2 = (end.Point - mid) * 2 / 3;
                }
                result.Add(new BezierAnimationPoint(mid, control1, control2));
            }

            return result;
        }

        /// <summary>
        /// Maps the unit square to width by height with Y flipped, because screen Y grows downward;
        /// control points are clamped in X to their segment's span, much as GetAnimation limits
        /// them.
        /// </summary>
        static PathGeometry CreateGeometry(IReadOnlyList<BezierAnimationPoint> points, double width, double height)
        {
            Point ToPoint(Vector2 v)
            {
                return new Point(v.X * width, (1 - v.Y) * height);
            }
            Point ClampX(Point point, double minX, double maxX)
            {
                return new Point(System.Math.Clamp(point.X, minX, maxX), point.Y);
            }

            var result = new PathGeometry();
            var pathFigure = new PathFigure();
            result.Figures.Add(pathFigure);
            for (int i = 0; i < points.Count; i++)
            {
                if (i == 0)
                {
                    pathFigure.StartPoint = ToPoint(points[i].Point);

                }
                else
                {
                    pathFigure.Segments.Add(new BezierSegment(
                        point1: ClampX(ToPoint(points[i - 1].Point + points[i - 1].ControlPoint2), points[i - 1].Point.X * width, points[i].Point.X * width),
                        point2: ClampX(ToPoint(points[i].Point + points[i].ControlPoint1), points[i - 1].Point.X * width, points[i].Point.X * width),
                        point3: ToPoint(points[i].Point),
                        isStroked: true));
                }
            }
            return result;
        }
    }
}
