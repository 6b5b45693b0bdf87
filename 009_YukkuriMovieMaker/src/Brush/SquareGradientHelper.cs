/*
 * Fills a region with a square-contoured gradient. Along two perpendicular axes u and v, turned by
 * the angle, the gradient offset at a point is (|u| + |v|) / radius, so each stop traces a square
 * whose corners lie on the axes. CreateWedges cuts a square that covers the clip rectangle into
 * four quadrants. Fill then paints each quadrant with its own linear brush running from the center
 * along the quadrant diagonal, and the four ramps join into the square pattern.
 * CalculateCenterAndRadius turns percentage settings into the center and radius that Fill takes.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Brush
{
    internal static class SquareGradientHelper
    {
        /// <summary>
        /// Floor for the radius, so the gradient vector keeps a nonzero length even when the radius
        /// is 0 or negative.
        /// </summary>
        private const double MinimumRadius = 0.001;
        /// <summary>
        /// Half-size used when the computed extent is infinite or NaN.
        /// </summary>
        private const float MaximumExtent = 131072;

        /// <summary>
        /// Polygon is in drawing coordinates; StartPoint and EndPoint are in brush space, which
        /// Fill shifts to the center.
        /// </summary>
        internal readonly record struct Wedge(Vector2[] Polygon, Vector2 StartPoint, Vector2 EndPoint);

        /// <summary>
        /// Angle is in degrees, so at 0 axisU is (0, 1) and axisV is (1, 0). Each gradient ends at
        /// diagonal * half, and the diagonal has length √2, so in the first quadrant the offset is
        /// (u + v) / radius. Example: radius 100 at u 30, v 20 gives an offset of 0.5.
        /// </summary>
        public static Wedge[] CreateWedges(Vector2 center, double angle, double radius, RawRectF coverage)
        {
            var angleRadian = angle / 180 * Math.PI;
            var axisU = new Vector2((float)-Math.Sin(angleRadian), (float)Math.Cos(angleRadian));
            var axisV = new Vector2((float)Math.Cos(angleRadian), (float)Math.Sin(angleRadian));
            var extent = CalculateExtent(center, axisU, axisV, coverage);
            var half = (float)(Math.Max(radius, MinimumRadius) / 2);
            var right = center + axisU * extent;
            var top = center + axisV * extent;
            var left = center - axisU * extent;
            var bottom = center - axisV * extent;

            return
            [
                CreateWedge(center, right, top, axisU + axisV, extent, half),
                CreateWedge(center, top, left, axisV - axisU, extent, half),
                CreateWedge(center, left, bottom, -axisU - axisV, extent, half),
                CreateWedge(center, bottom, right, axisU - axisV, extent, half),
            ];
        }

        /// <summary>
        /// Returns twice the largest |u| + |v| at a corner of a centered width × height box, which
        /// is the diameter at which the outer contour meets the farthest corner. For 200 × 100 this
        /// gives 300 at 0° and about 282.8 at 45°.
        /// </summary>
        public static double CalculateReferenceSize(double width, double height, double angle)
        {
            var angleRadian = angle / 180 * Math.PI;
            var abs1 = Math.Abs(Math.Sin(angleRadian));
            var abs2 = Math.Abs(Math.Cos(angleRadian));
            return Math.Max(width, height) * (abs2 + abs1) + Math.Min(width, height) * Math.Abs(abs2 - abs1);
        }

        /// <summary>
        /// In Direct mode the center is absolute and size is a diameter. Otherwise centerX and
        /// centerY are percentages of the width and height, measured from the bounds center, and
        /// size is a percentage of the reference size. For example, bounds 0..200 with centerX 50
        /// gives x = 200.
        /// </summary>
        public static (Vector2 center, double radius) CalculateCenterAndRadius(YukkuriMovieMaker.Commons.CoordinateMode coordinateMode, double size, double centerX, double centerY, double angle, RawRectF bounds)
        {
            if (coordinateMode == YukkuriMovieMaker.Commons.CoordinateMode.Direct)
            {
                return (new Vector2((float)centerX, (float)centerY), size / 2);
            }

            // Inverted bounds clamp to a span of 0.
            var width = Math.Max(0f, bounds.Right - bounds.Left);
            var height = Math.Max(0f, bounds.Bottom - bounds.Top);
            var referenceSize = CalculateReferenceSize(width, height, angle);

            return (new Vector2((float)((bounds.Left + bounds.Right) / 2f + width * centerX / 100),
                                (float)((bounds.Top + bounds.Bottom) / 2f + height * centerY / 100)),
                    referenceSize * size / 100 / 2);
        }

        public static void Fill(ID2D1DeviceContext6 deviceContext,
                                ID2D1GradientStopCollection stopCollection,
                                float opacity,
                                Vector2 center,
                                double angle,
                                double radius,
                                RawRectF coverage)
        {
            // Non-finite input draws nothing and leaves the context untouched.
            if (!float.IsFinite(center.X) || !float.IsFinite(center.Y) || !double.IsFinite(radius) || !double.IsFinite(angle))
            {
                return;
            }

            var wedges = CreateWedges(center, angle, radius, coverage);
            using var factory = deviceContext.Factory;
            var previousAntialiasMode = deviceContext.AntialiasMode;
            // Aliased edges let each pixel on a border shared by two wedges be filled by one
            // wedge, rather than partly by both.
            deviceContext.AntialiasMode = AntialiasMode.Aliased;

            try
            {
                // The square overshoots the coverage rectangle, so drawing is clipped to it; the
                // finally below pops the clip even if a fill throws.
                deviceContext.PushAxisAlignedClip(coverage, AntialiasMode.Aliased);

                try
                {
                    foreach (var wedge in wedges)
                    {
                        using var geometry = CreateGeometry(factory, wedge.Polygon);
                        // The translation places the relative start and end points at center and
                        // center + diagonal * half.
                        using var brush = deviceContext.CreateLinearGradientBrush(
                            new LinearGradientBrushProperties
                            {
                                StartPoint = wedge.StartPoint,
                                EndPoint = wedge.EndPoint,
                            },
                            new BrushProperties(opacity, Matrix3x2.CreateTranslation(center)),
                            stopCollection);
                        deviceContext.FillGeometry(geometry, brush);
                    }
                }
                finally
                {
                    deviceContext.PopAxisAlignedClip();
                }
            }
            finally
            {
                deviceContext.AntialiasMode = previousAntialiasMode;
            }
        }

        private static Wedge CreateWedge(Vector2 center, Vector2 edge1, Vector2 edge2, Vector2 diagonal, float extent, float half)
        {
            return new Wedge(
                [
                    center,
                    edge1,
                    center + diagonal * extent,
                    edge2,
                ],
                Vector2.Zero,
                diagonal * half);
        }

        /// <summary>
        /// Takes the largest absolute projection of any coverage corner onto either axis, so a
        /// square of that half-size contains the rectangle; the 1% plus 1 margin pushes the
        /// square's edge past it. Example: center (0, 0), coverage 0..100 × 0..50 at angle 0 gives
        /// 100, then 102.
        /// </summary>
        private static float CalculateExtent(Vector2 center, Vector2 axisU, Vector2 axisV, RawRectF coverage)
        {
            var extent = 0f;
            ReadOnlySpan<Vector2> corners =
            [
                new Vector2(coverage.Left, coverage.Top),
                new Vector2(coverage.Right, coverage.Top),
                new Vector2(coverage.Right, coverage.Bottom),
                new Vector2(coverage.Left, coverage.Bottom),
            ];
            foreach (var corner in corners)
            {
                var relative = corner - center;
                extent = Math.Max(extent, Math.Max(
                    Math.Abs(Vector2.Dot(relative, axisU)),
                    Math.Abs(Vector2.Dot(relative, axisV))));
            }

            var value = extent * 1.01f + 1;
            return float.IsFinite(value) ? value : MaximumExtent;
        }

        private static ID2D1PathGeometry CreateGeometry(ID2D1Factory factory, Vector2[] polygon)
        {
            var geometry = factory.CreatePathGeometry();
            using (var sink = geometry.Open())
            {
                // The polygon needs at least one point; the figure closes back to it.
                sink.BeginFigure(polygon[0], FigureBegin.Filled);
                for (var i = 1; i < polygon.Length; i++)
                {
                    sink.AddLine(polygon[i]);
                }
                sink.EndFigure(FigureEnd.Closed);
                sink.Close();
            }
            return geometry;
        }
    }
}
