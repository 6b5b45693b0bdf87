/*
 * Builds a Direct2D arrow outline: a size-by-size wedge head is joined by union with a bar whose
 * width and length are percentages of that size, then shrunk along one axis by the aspect value.
 * The parameter overload samples the animated values at the given frame and passes them to the
 * numeric overload, which returns a new geometry that the caller must dispose.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Rect = Vortice.Mathematics.Rect;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class ArrowGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, ArrowShapeParameter param, int frame, int length, int fps)
        {
            int size;
            float aspect;
            if (param.SizeMode == SizeMode.SizeAspect)
            {
                size = (int)param.Size.GetValue(frame, length, fps);
                aspect = (float)param.AspectRate.GetValue(frame, length, fps);
            }
            else
            {
                var width = param.Width.GetValue(frame, length, fps);
                var height = param.Height.GetValue(frame, length, fps);
                size = (int)Math.Max(width, height);
                // A positive aspect narrows the width and a negative one narrows the height. For
                // example, width 50 and height 100 give size 100 and aspect 50, while width 100
                // and height 50 give aspect -50.
                aspect = width < height
                    ? 100f - (float)(width / size * 100.0)
                    : (float)(height / size * 100.0) - 100f;
            }
            var type = param.BarShapeType;
            var lengthRate = (int)param.BarLength.GetValue(frame, length, fps);
            var lengthThickness = (float)param.BarThickness.GetValue(frame, length, fps);
            var dent = (float)param.Dent.GetValue(frame, length, fps);
            return Create(devices, size, type, lengthRate, lengthThickness, dent, aspect);
        }
        public static ID2D1Geometry Create(D2DDevices devices, int size, ArrowBarShapeType type, int length, float lengthThickness, float dent, float aspect)
        {
            using var wedge = WedgeGeometryFactory.Create(devices, size, size, dent);
            // Bar width is a percentage of half the size, so size 100 with thickness 50 gives 25.
            // Bar length is a percentage of twice the size.
            var length1 = size / 2f * lengthThickness / 100f;
            ID2D1Geometry bar;
            if (type == ArrowBarShapeType.Rectangle)
            {
                bar = devices.Factory.CreateRectangleGeometry(new Rect(-length1 / 2, 0, length1, size * 2f * length / 100f));
            }
            else if (type == ArrowBarShapeType.Arrow)
            {
                var xpath = devices.Factory.CreatePathGeometry();
                bar = xpath;
                using (var xsink = xpath.Open())
                {
                    using var rect = devices.Factory.CreateRectangleGeometry(new Rect(-length1 / 2, 0, length1, size * 2f * length / 100f));
                    // Turns the wedge half a turn and moves it to the bar's far end, so this bar
                    // type ends in a second head.
                    using var transformed = devices.Factory.CreateTransformedGeometry(wedge, Matrix3x2.CreateRotation(MathF.PI) * Matrix3x2.CreateTranslation(0f, size * 2f * length / 100f));
                    rect.CombineWithGeometry(transformed, CombineMode.Union, xsink);
                    xsink.Close();
                }
            }
            else
            {
                // The triangle is as wide as the bar where it meets the head and narrows to a
                // point at the bar's end.
                var x = length1 / 2;
                bar = PolygonFactory.Create(devices, [
                    new(-x, 0),
                    new(x, 0),
                    new(0, size * 2f * length / 100f)]);
            }

            var path = devices.Factory.CreatePathGeometry();
            using (var sink = path.Open())
            {
                wedge.CombineWithGeometry(bar, CombineMode.Union, sink);
                bar.Dispose();
                sink.Close();
            }

            // Aspect 50 gives scales 0.5 and 1, which halves the width; aspect -50 gives 1 and
            // 0.5, which halves the height. At 0 the untransformed path is returned.
            var (xscale, yscale) = (1 - Math.Max(0, aspect / 100f), 1 + Math.Min(0, aspect / 100f));
            if (aspect != 0)
            {
                var transformed = devices.Factory.CreateTransformedGeometry(path, Matrix3x2.CreateScale(xscale, yscale));
                path.Dispose();
                return transformed;
            }
            else
            {
                return path;
            }
        }
    }
}
