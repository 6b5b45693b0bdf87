/*
 * Builds closed, filled Direct2D path geometries for polygons. The point-list Create draws
 * straight edges through the given vertices, and the sided Create feeds it evenly spaced points
 * from CreatePolygonPoints. The rounded Create places its own vertices and works out, for each
 * vertex, how far the rounding reaches along each edge. It then walks the vertices once, adding an
 * arc or Bézier at each corner and a line to the start of the next corner.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    public static class PolygonFactory
    {
        /// <summary>
        /// The first point opens the figure and the rest go to AddLines through aa. The Closed end
        /// supplies the last edge, so points needs at least one vertex.
        /// </summary>
        public static ID2D1Geometry Create(D2DDevices devices, Vector2[] points)
        {
            // 各ジオメトリの共通処理
            var polygon_geometries = devices.Factory.CreatePathGeometry();
            using (var sink = polygon_geometries.Open())
            {
                var aa = new Vector2[points.Length - 1];
                for (var i = 0; i < aa.Length; i++)
                {
                    aa[i] = points[i + 1];
                }
                sink.SetFillMode(FillMode.Winding);
                sink.BeginFigure(points[0], FigureBegin.Filled);
                sink.AddLines(aa);
                sink.EndFigure(FigureEnd.Closed);
                sink.Close();
            }
            return polygon_geometries;
        }

        public static ID2D1Geometry Create(D2DDevices devices, float width, float height, int number)
        {
            if (number < 3)
            {
                throw new ArgumentOutOfRangeException("need number(" + number + ") > 2");
            }
            var points = CreatePolygonPoints(width, height, number);
            return Create(devices, points);
        }

        /// <summary>
        /// Vertices start at (0, −height/2) and step by 2π/number, then x is scaled by
        /// width/height, which places them on a width × height ellipse. For example, number 4,
        /// width 200 and height 100 give (0,−50), (100,0), (0,50), (−100,0). A zero height
        /// collapses every point to the origin.
        /// </summary>
        public static Vector2[] CreatePolygonPoints(float width, float height, int number)
        {
            var outerR = height / 2f;
            var dh = (float)((Math.PI * 2) / number);
            var rate = height > 0 ? width / height : 0;

            var endPoint = new Vector2(0, -outerR);
            return Enumerable.Range(0, number).Select(x => Vector2.Transform(endPoint, Matrix3x2.CreateRotation(dh * x) * Matrix3x2.CreateScale(rate, 1f))).ToArray();
        }

        /// <summary>
        /// Rounded regular polygon centred on the origin. cornerRadius sets, through each corner
        /// angle, how far the rounding eats into the two edges, capped at half an edge. A zero or
        /// negative size yields no geometry; callers get null.
        /// </summary>
        public static ID2D1Geometry? Create(D2DDevices devices, float width, float height, int n, float cornerRadius)
        {
            if (n < 3)
            {
                throw new ArgumentOutOfRangeException("need number(" + n + ") > 2");
            }
            // Vertices go on a circle whose diameter is r, the larger side, and are then scaled by
            // width/r and height/r.
            float r = MathF.Max(width, height);
            if (r <= 0)
            {
                return null;
            }
            Vector2[] verticies = new Vector2[n];
            for (var i = 0; i < n; i++)
            {
                float theta = i * 2 * MathF.PI / n;
                float targetR = -r / 2f;
                // With four sides the start turns 45° and moves out by √2, so the vertices hit the
                // box corners. For 200 × 100, r is 200, and (0,−141.4) rotates to (100,−100) and
                // scales to (100,−50).
                if (n == 4)
                {
                    theta += MathF.PI / 4f;
                    targetR *= MathF.Sqrt(2f);
                }
                verticies[i] = Vector2.Transform(new Vector2(0, targetR), Matrix3x2.CreateRotation(theta) * Matrix3x2.CreateScale(width / r, height / r));
            }
            var clampedCornerR = new float[n];
            for (var i = 0; i < n; i++)
            {
                Vector2 v = verticies[i];
                Vector2 pn = verticies[(i + 1) % n];
                Vector2 pm = verticies[(i + n - 1) % n];
                Vector2 a = pm - v;
                Vector2 b = pn - v;

                // With theta as the inner angle, cornerRadius / tan(theta/2) is how far from the
                // vertex a circle of that radius touches both edges. A right angle gives
                // cornerRadius, and a 60° corner gives about 1.73 × cornerRadius.
                var theta = MathF.Acos(Vector2.Dot(a, b) / (a.Length() * b.Length()));
                clampedCornerR[i] = cornerRadius / MathF.Tan(theta / 2);
            }
            var polygon_geometries = devices.Factory.CreatePathGeometry();
            using (var sink = polygon_geometries.Open())
            {
                for (var i = 0; i < n; i++)
                {
                    var v = verticies[i];
                    var pn = verticies[(i + 1) % n];
                    var pm = verticies[(i + n - 1) % n];
                    var a = pm - v;
                    var b = pn - v;


                    var cornerR = clampedCornerR[i];
                    var rm = clampedCornerR[(i + 1) % n];
                    // Capping at half an edge keeps neighbouring corners apart. nu uses the next
                    // vertex's distance to end the straight part of edge b. A zero cornerRadius
                    // makes p0 = p1 = v, which leaves plain edges.
                    var lambda = a.Length() / 2 > cornerR ? cornerR : a.Length() / 2;
                    var mu = b.Length() / 2 > cornerR ? cornerR : b.Length() / 2;
                    var nu = b.Length() / 2 > rm ? rm : b.Length() / 2;

                    var p0 = v + Vector2.Normalize(a) * lambda;
                    var p1 = v + Vector2.Normalize(b) * mu;
                    var p2 = v + b - (Vector2.Normalize(b) * nu);
                    // The last iteration's p2 lands on this start point, so closing the figure
                    // adds no visible edge.
                    if (i == 0) sink.BeginFigure(p0, FigureBegin.Filled);
                    if (p0 != p1)
                    {
                        // Matching distances give a true circular arc, whose radius equals
                        // cornerRadius when neither side was capped. When one side was capped, a
                        // Bézier is used instead; for example, a 200 × 100 rectangle with radius
                        // 80 gives 50 against 80.
                        if (Math.Abs(lambda - mu) <= 0.001f)
                        {
                            var aLength = a.Length();
                            var bLength = b.Length();
                            float phi;
                            if (aLength < 0.00001 || bLength < 0.00001)
                            {
                                phi = 0;
                            }
                            else
                            {
                                phi = MathF.Acos(Math.Clamp(Vector2.Dot(a, b) / (aLength * bLength), -1, 1));
                            }
                            var arcR = mu * MathF.Tan(phi / 2);
                            sink.AddArc(new ArcSegment(v + Vector2.Normalize(b) * mu, new(arcR, arcR), 0, SweepDirection.Clockwise, ArcSize.Small));
                        }
                        else
                        {
                            var aDirection = Vector2.Normalize(v - p0);
                            var bDirection = Vector2.Normalize(p1 - v);

                            // 4(√2−1)/3 ≈ 0.552 is the standard cubic Bézier ratio for a quarter
                            // circle. The stretch scales it, for example by 1 − 4/20 = 0.8 for
                            // four sides.
                            float ratioBezierApproxOfCircle = 4 * (MathF.Sqrt(2) - 1) / 3;
                            float stretch;
                            if (n == 3) //3角形
                            {
                                float triangleRatio = width > height ?
                                    1 - (height / width) : 1 - (width / height);
                                stretch = 1 + triangleRatio / 2;
                            }
                            else if (n == 5) //5角形
                            {
                                stretch = 0.85f;
                            }
                            else
                            {
                                stretch = 1 - n / 20f;
                            }
                            var stretched = ratioBezierApproxOfCircle * stretch;
                            var control0 = v - aDirection * (lambda * stretched);
                            var control1 = v + bDirection * (mu * stretched);

                            sink.AddBezier(new BezierSegment(control0, control1, p1));
                        }
                    }
                    // This is the straight part of edge b, up to where the next corner's rounding
                    // starts.
                    sink.AddLine(p2);
                }
                sink.EndFigure(FigureEnd.Closed);
                sink.Close();
            }
            return polygon_geometries;
        }
    }
}
