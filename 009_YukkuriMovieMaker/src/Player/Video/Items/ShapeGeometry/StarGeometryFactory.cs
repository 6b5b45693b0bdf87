/*
 * Builds a five-pointed star as a filled Direct2D path. Ten vertices come from
 * PolygonFactory.CreatePolygonPoints, and the odd-indexed ones are pulled toward the centre by a
 * factor that depends on inflation. Tangent distances are computed for the corners that
 * StarCornerRoundTarget selects. A single pass then adds arcs or Béziers at rounded corners and
 * straight lines between them.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Shape.AudioSpectrum;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    class StarGeometryFactory
    {
        public static ID2D1Geometry Create(D2DDevices devices, StarShapeParameter param, int frame, int length, int fps)
        {
            var (_, width, height) = param.GetSize(frame, length, fps);
            var inflationRatio = (float)param.InflationRatio.GetValue(frame, length, fps) / 100f;
            var cornerRadius = (float)param.Round.GetValue(frame, length, fps);
            var cornerRoundTarget = param.CornerRoundTarget;

            return Create(devices, (float)width, (float)height, inflationRatio, cornerRadius, cornerRoundTarget);
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, float inflationRatio, float cornerRadius, StarCornerRoundTarget target)
        {
            var goldenRatio = (1 + MathF.Sqrt(5)) / 2;
            var innerR = 1 - 1 / goldenRatio; //黄金比の関係を使って内側の径を算出

            float rate;
            // Below one half, rate rises linearly from 0, where the inner points sit at the
            // centre, to innerR ≈ 0.382 at 0.5; an inflation of 0.25 gives about 0.191. Above one
            // half, it continues linearly to RegularPolygon's side-to-centre value at 1.
            if (inflationRatio < 0.5d)
            {
                rate = (float)(innerR * inflationRatio * 2); //変化分量
            }
            else
            {
                var outerR = (float)RegularPolygon.FromRadius(5, 1).GetSideToCenter();
                rate = (float)(innerR + (outerR - innerR) * (inflationRatio - 0.5f) * 2); //変化分量
            }
            // Even indices stay as outer tips on the width × height ellipse, and odd indices are
            // scaled by rate toward the origin.
            var points = PolygonFactory.CreatePolygonPoints(width, height, 10).Select((v, index) => v * (index % 2 == 0 ? 1 : rate)).ToArray();

            var cornerROfVertex = new float[10];
            for (var i = 0; i < 10; i++)
            {
                // InnerOnly skips the even (outer) vertices and OuterOnly skips the odd (inner)
                // ones. Skipped entries keep a distance of 0 and stay sharp.
                if (!(target == StarCornerRoundTarget.InnerOnly && i % 2 == 0) && !(target == StarCornerRoundTarget.OuterOnly && i % 2 == 1))
                {
                    var v = points[i];
                    var pn = points[(i + 1) % 10];
                    var pm = points[(i + 10 - 1) % 10];
                    var a = pm - v;
                    var b = pn - v;

                    var theta = MathF.Acos(Vector2.Dot(a, b) / (a.Length() * b.Length()));
                    cornerROfVertex[i] = cornerRadius / MathF.Tan(theta / 2);
                }
            }
            // Vortice.Direct2D1.ID2D1PathGeometry1を生成
            var polygon_geometries = devices.Factory.CreatePathGeometry();
            using (var sink = polygon_geometries.Open())
            {
                for (var i = 0; i < 10; i++)
                {
                    var v = points[i];
                    var pn = points[(i + 1) % 10];
                    var pm = points[(i + 10 - 1) % 10];
                    var a = pm - v; //aに以前の頂点-現在の頂点の値を入れる。
                    var b = pn - v;

                    var r = cornerROfVertex[i]; //ある頂点に対する角の丸みの、a方向(pm方向)から見たときの一時的なr。
                    var rm = cornerROfVertex[(i + 1) % 10]; //ある頂点に対する角の丸みの、pn方向から見たときの一時的なr。
                    // Every edge joins an outer and an inner vertex. When only one kind is
                    // rounded, the curve may use the whole edge; with Both, the edge is shared and
                    // each side gets at most half.
                    var divisor = target == StarCornerRoundTarget.Both ? 2 : 1;
                    var lambda = a.Length() / divisor > r ? r : a.Length() / divisor;
                    var mu = b.Length() / divisor > r ? r : b.Length() / divisor;
                    var nu = b.Length() / divisor > rm ? rm : b.Length() / divisor;

                    var p0 = v + Vector2.Normalize(a) * lambda; //ある頂点での丸みを付けたあとの、pm側の辺のエッジの座標。
                    var p1 = v + Vector2.Normalize(b) * mu; //ある頂点での丸みを付けたあとの、pn側の辺のエッジの座標。
                    var p2 = v + b - (Vector2.Normalize(b) * nu);
                    if (i == 0) sink.BeginFigure(p0, FigureBegin.Filled);
                    var phi = MathF.Acos(Vector2.Dot(a, b) / (a.Length() * b.Length()));
                    // float.IsRealNumber is false for NaN, so a corner with a zero-length edge,
                    // such as when all points sit at the origin, gets no curve.
                    if (float.IsRealNumber(phi) && p0 != p1)
                    {
                        var diff = lambda - mu;
                        if (diff <= 0.001f && diff >= -0.001f)
                        {
                            var arc = mu * MathF.Tan(phi / 2);
                            // a + b points into the corner. When it points toward the centre the
                            // corner is an outer tip and bends clockwise; inner vertices, whose
                            // bisector points away, bend counter-clockwise.
                            var sweep = Vector2.Dot(a + b, -v) > 0 ? SweepDirection.Clockwise : SweepDirection.CounterClockwise;
                            sink.AddArc(new ArcSegment(v + Vector2.Normalize(b) * mu, new(arc, arc), 0, sweep, ArcSize.Small));
                        }
                        else
                        {
                            var aDirection = Vector2.Normalize(v - p0); //線分pm方向への単位ベクトル。
                            var bDirection = Vector2.Normalize(p1 - v); //線分pn方向への単位ベクトル。
                            float ratioBezierApproxOfCircle = 4 * (MathF.Sqrt(2) - 1) / 3;
                            // The stretch grows as the corner sharpens: phi = π gives 1, and phi =
                            // π/5 gives 1.24.
                            float stretch = 1 + 0.3f * (1 - (phi / MathF.PI));
                            var stretched = ratioBezierApproxOfCircle * stretch;
                            var control0 = v - aDirection * (lambda * stretched); //1つめのベジエ制御点
                            var control1 = v + bDirection * (mu * stretched); //2つめのベジエ制御点

                            // Bézier曲線をsinkに追加する。
                            sink.AddBezier(new BezierSegment(control0, control1, p1));
                        }
                    }
                    sink.AddLine(p2);
                }
                sink.EndFigure(FigureEnd.Closed);
                sink.Close(); // 必須
            }
            return polygon_geometries;
        }
    }
}
