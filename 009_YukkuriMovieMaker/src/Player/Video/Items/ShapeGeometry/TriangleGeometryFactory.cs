/*
 * Reads a triangle shape's size and Round for the given frame and builds it as a three-sided
 * rounded polygon. The apex is at (0, −height/2) and the base at y = height/4, on the width ×
 * height ellipse. Both sizes at or below zero give null.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public static class TriangleGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, TriangleShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var cornerRadius = (float)param.Round.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, cornerRadius);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, float cornerRadius)
        {
            return PolygonFactory.Create(devices, width, height, 3, cornerRadius);
        }
    }
}
