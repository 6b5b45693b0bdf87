/*
 * Makes an ellipse geometry centred on the origin from a circle shape's width and height sampled
 * at a frame. These are full extents, so they are halved into radii.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class CircleGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, CircleShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            return Create(devices, (float)width, (float)height);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height)
        {
            return devices.Factory.CreateEllipseGeometry(new Vortice.Direct2D1.Ellipse(new Vector2(0, 0), width / 2, height / 2));
        }
    }
}
