/*
 * Builds a Direct2D wedge shape by cutting a vertically squashed, shifted copy of a triangle out
 * of an identical triangle; the parameter overload reads the animated size and dent for a frame,
 * then passes them to the float overload.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class WedgeGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, WedgeShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);

            var dent = (float)param.Dent.GetValue(frame, length, fps);
            return Create(devices, (float)width, (float)height, dent);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, float dent)
        {
            using var geometry = PolygonFactory.Create(devices, width, height, 3);

            using var sub = PolygonFactory.Create(devices, width, height, 3);

            var path = devices.Factory.CreatePathGeometry();
            using var sink = path.Open();
            // The cut-out triangle is scaled vertically by dent/100 and moved down by
            // height*(100-dent)/400; for example, height 200 and dent 50 give a scale of 0.5 and a
            // shift of 25.
            geometry.CombineWithGeometry(
                sub,
                CombineMode.Exclude,
                Matrix3x2.CreateScale(1.0f, dent / 100f) * Matrix3x2.CreateTranslation(0.0f, height * (100f - dent) / 100f / 4),
                0.0f,
                sink);
            // Closing the sink finishes the path before it is returned.
            sink.Close();

            return path;
        }

        /// <summary>
        /// Returns the same-sized triangle with no dent cut.
        /// </summary>
        internal static ID2D1Geometry CreateTriangleGeometry(D2DDevices devices, WedgeShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);

            return PolygonFactory.Create(devices, (float)width, (float)height, 3);
        }
    }
}
