/*
 * Builds a filled rectangle the size of the screen, centred on the origin, by passing its four
 * corners to PolygonFactory. The Size overload only unpacks width and height.
 */
using System.Drawing;
using Size = System.Drawing.Size;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public static class BackgroundGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, Size screenSize)
        {
            return Create(devices, screenSize.Width, screenSize.Height);
        }
        public static ID2D1Geometry Create(D2DDevices devices, int width, int height)
        {
            // Dividing by 2f keeps half pixels, so a width of 1921 gives x = ±960.5.
            return PolygonFactory.Create(devices, [
                new Vector2(-width / 2f, -height / 2f),
                new Vector2(-width / 2f, height / 2f),
                new Vector2(width / 2f, height / 2f),
                new Vector2(width / 2f, -height / 2f),
            ]);
        }
    }
}
