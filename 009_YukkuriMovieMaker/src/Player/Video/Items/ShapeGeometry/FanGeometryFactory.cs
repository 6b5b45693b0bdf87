/*
 * Builds Direct2D fan (circular sector) geometries. The parameter overload samples size, center
 * angle and angle base at a frame and passes them to the float overload. That overload cuts a
 * circle with a rectangle and combines the result with a rotated copy of itself to form the
 * sector, then rotates and scales it. Intermediate geometries are disposed inside the call; only
 * the returned geometry is left to the caller.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;
using Matrix3x2 = System.Numerics.Matrix3x2;
using Rect = Vortice.Mathematics.Rect;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public static class FanGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, FanShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var angle = (float)param.CenterAngle.GetValue(frame, length, fps);
            var angleBase = (float)param.CenterAngleBase.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, angle, angleBase);
        }

        public static ID2D1Geometry? Create(D2DDevices devices, float width, float height, float angle, float angleBase)
        {
            // Work at a square size equal to the larger side so angles stay true; the stretch to
            // width × height happens only in the final transform.
            var radius = Math.Max(width, height);
            if (radius <= 0)
            {
                return null;
            }

            using var tempGeometry = CircleGeometryFactory.Create(devices, radius, radius);

            // Rect takes x, y, width, height, so this box spans x 0 to radius/2 and y −radius/2 to
            // radius/2, and excluding it removes that part of the circle.
            using var rgeometry = devices.Factory.CreateRectangleGeometry(new Rect(0f, -radius / 2f, radius / 2f, radius));
            using var tempGeometry2 = devices.Factory.CreatePathGeometry();
            using (var sink = tempGeometry2.Open())
            {
                tempGeometry.CombineWithGeometry(rgeometry, CombineMode.Exclude, null, 0f, sink);
                sink.Close();
            }

            using var tempGeometry3 = devices.Factory.CreatePathGeometry();
            using (var sink = tempGeometry3.Open())
            {
                // Rotating by angle − 180 degrees and intersecting narrows the shape, while
                // uniting widens it; e.g. angle 90 rotates by −90° and keeps the overlap, and 270
                // rotates by +90° and keeps both.
                if (angle < 180)
                {
                    tempGeometry2.CombineWithGeometry(
                        tempGeometry2,
                        CombineMode.Intersect,
                        Matrix3x2.CreateRotation(MathF.PI * (angle - 180f) / 180f),
                        0f,
                        sink);
                }
                else
                {
                    tempGeometry2.CombineWithGeometry(
                        tempGeometry2,
                        CombineMode.Union,
                        Matrix3x2.CreateRotation(MathF.PI * (angle - 180f) / 180f),
                        0f,
                        sink);
                }
                sink.Close();
            }
            // angleBase, in percent, adds a share of the uncovered 360 − angle span to the
            // rotation; e.g. angle 90, angleBase 0 gives 0.75π + π = 1.75π, and angleBase 100 adds
            // another 0.75π. Then 200×100 gives radius 200 and scale (1, 0.5).
            return devices.Factory.CreateTransformedGeometry(
                tempGeometry3,
                Matrix3x2.CreateRotation(MathF.PI * (360f - angle) / 360f + (360f - angle) / 360f * MathF.PI * angleBase / 100 + MathF.PI) *
                Matrix3x2.CreateScale((float)width / radius, (float)height / radius));
        }

        /// <summary>
        /// Returns the full ellipse at the same size, with the same null result as the fan when
        /// neither side is positive.
        /// </summary>
        public static ID2D1Geometry? CreateCircleGeometry(D2DDevices devices, FanShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);

            if (Math.Max(width, height) <= 0)
            {
                return null;
            }

            return CircleGeometryFactory.Create(devices, (float)width, (float)height);
        }
    }
}
