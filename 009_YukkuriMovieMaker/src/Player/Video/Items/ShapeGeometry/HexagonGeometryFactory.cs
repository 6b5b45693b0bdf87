/*
 * Hexagon and pentagon geometry factories. Each samples the animated size and corner rounding at a
 * frame and hands them to PolygonFactory with a fixed side count, so any null result comes from
 * PolygonFactory.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public class HexagonGeometryFactory
    {
        public static ID2D1Geometry? Create(D2DDevices devices, HexagonShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            // Round is used as the corner radius and is converted to float along with the width
            // and height.
            var cornerRadius = (float)param.Round.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, cornerRadius);
        }

        public static ID2D1Geometry? Create(D2DDevices devices, float width, float height, float cornerRadius)
        {
            // Six sides here; the pentagon factory below follows the same path with five.
            return PolygonFactory.Create(devices, width, height, 6, cornerRadius);
        }
    }

    public static class PentagonGeometryFactory
    {
        public static ID2D1Geometry? Create(D2DDevices devices, PentagonShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var cornerRadius = (float)param.Round.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, cornerRadius);
        }

        public static ID2D1Geometry? Create(D2DDevices devices, float width, float height, float cornerRadius)
        {
            return PolygonFactory.Create(devices, width, height, 5, cornerRadius);
        }
    }
}
