/*
 * Builds a rounded rectangle centred on the origin. It is an outline when the stroke thickness
 * leaves room for a hole and a solid shape otherwise. The param overload first reads size,
 * StrokeThickness and Round for the frame.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Rect = Vortice.Mathematics.Rect;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    class RoundedRectangleGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, RoundedRectangleShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var strokeSize = (float)param.StrokeThickness.GetValue(frame, length, fps);
            var round = (float)param.Round.GetValue(frame, length, fps);

            return Create(devices, (float)width, (float)height, round, strokeSize);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, float round, float thickness)
        {
            var outer = devices.Factory.CreateRoundedRectangleGeometry(new(new Rect(-width / 2f, -height / 2f, width, height), round, round));
            // A hole exists only while two thicknesses fit inside the shorter side. For a 100 × 60
            // shape, thickness 20 leaves a 60 × 20 hole, while thickness 30 returns the filled
            // outer shape.
            if (thickness * 2 < Math.Min(width, height))
            {
                // The inner radius is reduced by the thickness and floored at 0, so inner and
                // outer corners share centres.
                using (var innerGeometry = devices.Factory.CreateRoundedRectangleGeometry(new(
                    new Rect(-width / 2f + thickness, -height / 2f + thickness, width - thickness * 2, height - thickness * 2)
                    , Math.Max(0, round - thickness), Math.Max(0, round - thickness))))
                {
                    var combinedGeometry = devices.Factory.CreatePathGeometry();
                    using (var sink = combinedGeometry.Open())
                    {
                        outer.CombineWithGeometry(innerGeometry, CombineMode.Exclude, null, 0f, sink);
                        sink.Close();
                    }
                    // outer is needed only for the combine and is released here; the inner
                    // geometry is released by the using block.
                    outer.Dispose();
                    return combinedGeometry;
                }
            }
            return outer;
        }
    }
}
