/*
 * Reads a rectangle shape's size and Round for the given frame and builds it as a four-sided
 * rounded polygon, whose vertices land exactly on the width × height corners. PolygonFactory gives
 * null when both sizes are zero or less.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public static class RectangleGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, RectangleShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var cornerRadius = (float)param.Round.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, cornerRadius);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, float cornerRadius)
        {
            return PolygonFactory.Create(devices, width, height, 4, cornerRadius);
        }
    }
}
