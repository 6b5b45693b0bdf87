/*
 * Samples the superformula, with a = b = 1 and n1 = n2 = n3 = n, at 3601 angles around a full
 * turn. The samples are joined into one closed, filled polyline, scaled so that a radius of 1
 * reaches width/2 and height/2. m is the M parameter truncated to an integer.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    class SuperformulaGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, SuperformulaShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var m = (int)param.M.GetValue(frame, length, fps);
            var n = param.N.GetValue(frame, length, fps);

            return Create(devices, width, height, m, n);

        }

        private static ID2D1PathGeometry1 Create(D2DDevices devices, double width, double height, int m, double n)
        {
            return CreateSuperformulaGeometry(devices, width, height, m, n, n, n);
        }

        private static ID2D1PathGeometry1 CreateSuperformulaGeometry(D2DDevices devices, double width, double height, double m, double n1, double n2, double n3)
        {
            var superformula_geometries = devices.Factory.CreatePathGeometry();

            var a = 1;
            var b = 1;
            // i runs up to turn inclusive, so the last sample repeats the angle 2π.
            var turn = 3600;
            var previousPos = new Vector2();
            using (var sink = superformula_geometries.Open())
            {
                for (var i = 0; i <= turn; i++)
                {
                    var radian = i * Math.PI * 2 / turn;
                    // With m = 4 and n = 2 this becomes (cos²θ + sin²θ)^(−1/2) = 1, which gives an
                    // ellipse of width × height.
                    var R = Math.Pow(Math.Abs(Math.Pow(Math.Abs(1 / a * Math.Abs(Math.Cos(m * radian / 4))), n2) +
                                     Math.Pow(Math.Abs(1 / b * Math.Abs(Math.Sin(m * radian / 4))), n3)), -1 / n1);
                    var x = R * Math.Cos(radian) * width / 2;
                    var y = R * Math.Sin(radian) * height / 2;
                    var pos = new Vector2((float)x, (float)y);
                    if (i == 0)
                    {
                        sink.BeginFigure(pos, FigureBegin.Filled); //始点
                        previousPos = pos;
                    }
                    else
                    {
                        // Samples less than one unit from the last emitted point are dropped to
                        // keep the segment count down, and the Closed end still joins back to the
                        // start.
                        if (Vector2.Distance(pos, previousPos) > 1f)
                        {
                            sink.AddLine(pos);
                            previousPos = pos;
                        }
                    }
                }
                sink.EndFigure(FigureEnd.Closed);
                sink.Close(); // 必須
            }
            return superformula_geometries;
        }
    }
}
