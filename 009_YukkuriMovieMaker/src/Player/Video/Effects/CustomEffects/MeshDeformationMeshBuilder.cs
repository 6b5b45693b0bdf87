/*
 * Turns a grid of control points with per-node offsets into a triangle list for drawing a deformed
 * image. It also builds polylines for previewing the grid. Build places rest nodes on a regular
 * grid and adds the deltas to get deformed nodes. It splits each cell into subdivision ×
 * subdivision quads and writes two triangles per quad, and each vertex holds a deformed position
 * and its rest position. A smoothness value blends the linear shape of each cell toward a bicubic
 * Catmull-Rom interpolation of the deltas. BuildGridLinePoints applies the same blend along a
 * single row or column.
 */
using System.Numerics;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal static class MeshDeformationMeshBuilder
{
    /// <summary>
    /// Four floats of four bytes each: deformed X, deformed Y, rest X and rest Y, matching the
    /// order used by Write.
    /// </summary>
    public const int VertexStride = 16;

    /// <summary>
    /// Ceiling on output vertices, used to derive the per-cell subdivision budget in Build.
    /// </summary>
    public const int MaxVertices = 393_216;

    public const int MaxSubdivision = 256;

    /// <summary>
    /// Subdivision aims for pieces no longer than this along the longer side of a cell.
    /// </summary>
    private const float TargetSubPixel = 32f;

    /// <summary>
    /// When smoothness is above zero, each cell gets at least this many steps so the curve has
    /// samples to show.
    /// </summary>
    private const int SmoothMinSubdivision = 4;

    private const int PreviewSegmentSubdivision = 8;

    /// <summary>
    /// Holds the packed vertex bytes and the bounding box of every deformed point sampled while
    /// building them.
    /// </summary>
    public readonly struct MeshResult
    {
        public MeshResult(byte[] vertexData, int vertexCount, float left, float top, float right, float bottom)
        {
            VertexData = vertexData;
            VertexCount = vertexCount;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public byte[] VertexData { get; }

        public int VertexCount { get; }

        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }
    }

    /// <summary>
    /// Expects deltas in row-major order, so index x + y * horizontal. Smoothness is clamped to
    /// 0..1, where 0 keeps straight bilinear cells.
    /// </summary>
    public static MeshResult Build(
        int horizontal,
        int vertical,
        Vector2[] deltas,
        float left,
        float top,
        float width,
        float height,
        float smoothness = 0f)
    {
        // Invalid input yields an empty mesh whose bounds collapse to the point (left, top).
        if (horizontal < 2 || vertical < 2 || deltas.Length != horizontal * vertical || width <= 0f || height <= 0f)
        {
            return new MeshResult([], 0, left, top, left, top);
        }

        smoothness = Math.Clamp(smoothness, 0f, 1f);
        float gridWidth = width / (horizontal - 1);
        float gridHeight = height / (vertical - 1);

        Vector2[] restPositions = new Vector2[horizontal * vertical];
        Vector2[] deformedPositions = new Vector2[horizontal * vertical];
        for (int y = 0; y < vertical; y++)
            for (int x = 0; x < horizontal; x++)
            {
                int i = x + y * horizontal;
                Vector2 rest = new(left + x * gridWidth, top + y * gridHeight);
                restPositions[i] = rest;
                deformedPositions[i] = rest + deltas[i];
            }

        int cellCount = (horizontal - 1) * (vertical - 1);

        // Example: width 1000 with 5 columns gives gridWidth 250, and height 600 with 4 rows gives
        // gridHeight 200, so the target is ceil(250/32) = 8. There are 12 cells, so the budget is
        // floor(sqrt(393216/72)) = 73 and subdivision becomes 8. That gives 12*8*8*6 = 4608
        // vertices.
        int targetSubdivision = (int)MathF.Ceiling(MathF.Max(gridWidth, gridHeight) / TargetSubPixel);
        // Budget s satisfies cellCount * s * s * 6 <= MaxVertices. The later clamp to at least 1
        // can go past that limit when there are very many cells.
        int vertexBudget = (int)MathF.Floor(MathF.Sqrt(MaxVertices / (cellCount * 6f)));
        int subdivision = Math.Clamp(Math.Min(Math.Max(smoothness > 0f ? SmoothMinSubdivision : 1, targetSubdivision), vertexBudget), 1, MaxSubdivision);

        // Six vertices per sub-quad, for two triangles each.
        int totalVertexCount = cellCount * subdivision * subdivision * 6;
        byte[] bytes = new byte[totalVertexCount * VertexStride];
        // The float span is a view over bytes, so every write lands directly in the returned
        // array.
        Span<float> vertices = MemoryMarshal.Cast<byte, float>(bytes.AsSpan());
        int vertexIndex = 0;
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        int cellsPerRow = horizontal - 1;

        // Averages opposite cell edges to estimate how much the deformation stretches each rest
        // unit in x and y. The larger singular value of those two columns gives the cell's peak
        // stretch.
        float[] stretches = new float[cellCount];
        for (int c = 0; c < cellCount; c++)
        {
            int cx = c % cellsPerRow, cy = c / cellsPerRow;
            int baseIndex = cx + cy * horizontal;
            Vector2 d00 = deformedPositions[baseIndex], d10 = deformedPositions[baseIndex + 1];
            Vector2 d01 = deformedPositions[baseIndex + horizontal], d11 = deformedPositions[baseIndex + horizontal + 1];
            Vector2 dxCol = 0.5f * (d10 - d00 + (d11 - d01)) / gridWidth;
            Vector2 dyCol = 0.5f * (d01 - d00 + (d11 - d10)) / gridHeight;
            stretches[c] = MaxSingularValue(dxCol, dyCol);
        }
        // Cells are emitted in ascending stretch, so where triangles overlap, the most stretched
        // cells come later in the buffer. OrderBy is stable, so ties keep grid order.
        int[] order = Enumerable.Range(0, cellCount).OrderBy(c => stretches[c]).ToArray();

        // Two row buffers are reused across all cells and swapped after each strip, so each row of
        // samples is computed only once per cell.
        Vector2[] current = new Vector2[subdivision + 1];
        Vector2[] next = new Vector2[subdivision + 1];
        foreach (int cell in order)
        {
            int cx = cell % cellsPerRow, cy = cell / cellsPerRow;
            int baseIndex = cx + cy * horizontal;
            Vector2 d00 = deformedPositions[baseIndex], d10 = deformedPositions[baseIndex + 1];
            Vector2 d01 = deformedPositions[baseIndex + horizontal], d11 = deformedPositions[baseIndex + horizontal + 1];
            Vector2 r00 = restPositions[baseIndex], r10 = restPositions[baseIndex + 1];
            Vector2 r01 = restPositions[baseIndex + horizontal], r11 = restPositions[baseIndex + horizontal + 1];

            // Bilinear interpolation of the deformed corners. With smoothness above zero, this
            // blends toward the rest position plus a bicubic interpolation of the deltas over the
            // surrounding 4x4 nodes.
            Vector2 sample(float u, float v)
            {
                Vector2 linear = Bilerp(d00, d10, d01, d11, u, v);
                if (smoothness <= 0f) return linear;
                Vector2 smoothed = restAt(u, v) + SampleCatmullRom(deltas, horizontal, vertical, cx, cy, u, v);
                return Vector2.Lerp(linear, smoothed, smoothness);
            }
            Vector2 restAt(float u, float v) => Bilerp(r00, r10, r01, r11, u, v);

            // Samples the top edge (v = 0) before the strip loop, which then only samples each
            // next row.
            for (int j = 0; j <= subdivision; j++)
            {
                float u = j / (float)subdivision;
                Vector2 p = sample(u, 0f);
                current[j] = p;
                UpdateBounds(ref minX, ref minY, ref maxX, ref maxY, p);
            }
            for (int i = 0; i < subdivision; i++)
            {
                float v0 = i / (float)subdivision;
                float v1 = (i + 1) / (float)subdivision;
                for (int j = 0; j <= subdivision; j++)
                {
                    float u = j / (float)subdivision;
                    Vector2 p = sample(u, v1);
                    next[j] = p;
                    UpdateBounds(ref minX, ref minY, ref maxX, ref maxY, p);
                }

                for (int j = 0; j < subdivision; j++)
                {
                    float u0 = j / (float)subdivision;
                    float u1 = (j + 1) / (float)subdivision;

                    // Each quad becomes triangles (p00, p10, p11) and (p00, p11, p01). Rest
                    // positions are bilinear on the undeformed grid, so they are exact at every
                    // sub-corner.
                    Vector2 p00 = current[j], p10 = current[j + 1], p11 = next[j + 1], p01 = next[j];
                    Vector2 r00q = restAt(u0, v0), r10q = restAt(u1, v0), r11q = restAt(u1, v1), r01q = restAt(u0, v1);
                    Write(vertices, ref vertexIndex, p00, r00q);
                    Write(vertices, ref vertexIndex, p10, r10q);
                    Write(vertices, ref vertexIndex, p11, r11q);
                    Write(vertices, ref vertexIndex, p00, r00q);
                    Write(vertices, ref vertexIndex, p11, r11q);
                    Write(vertices, ref vertexIndex, p01, r01q);
                }
                (current, next) = (next, current);
            }
        }

        // The bounds are the extremes of the sampled points. With smoothness, these can reach past
        // the deformed nodes.
        return new MeshResult(bytes, totalVertexCount, minX, minY, maxX, maxY);
    }

    /// <summary>
    /// Returns the deformed polyline for row fixedIndex when isRow is true, or for column
    /// fixedIndex otherwise. Without smoothness it returns only the nodes, and with smoothness it
    /// adds seven interpolated points per segment.
    /// </summary>
    public static Vector2[] BuildGridLinePoints(Vector2[] deltas, int horizontal, int vertical, int left, int top, float gridWidth, float gridHeight, float smoothness, bool isRow, int fixedIndex)
    {
        // Maps a position a along the line to the row-major delta index. The line's own coordinate
        // varies, and the other stays at fixedIndex.
        Vector2 Delta(int a) => deltas[(isRow ? a : fixedIndex) + (isRow ? fixedIndex : a) * horizontal];
        Vector2 Node(int a) { int x = isRow ? a : fixedIndex, y = isRow ? fixedIndex : a; Vector2 d = Delta(a); return new Vector2(left + gridWidth * x + d.X, top + gridHeight * y + d.Y); }

        int count = isRow ? horizontal : vertical;
        if (horizontal < 2 || vertical < 2 || count < 2 || deltas.Length != horizontal * vertical) return [];

        smoothness = Math.Clamp(smoothness, 0f, 1f);
        int subdivision = smoothness > 0f ? PreviewSegmentSubdivision : 1;
        List<Vector2> points = new(count * subdivision);

        for (int i = 0; i < count; i++)
        {
            points.Add(Node(i));
            if (i < count - 1 && subdivision > 1)
            {
                Vector2 p1 = Node(i), p2 = Node(i + 1);
                // The deltas are interpolated by Catmull-Rom, with the end neighbors clamped. At i
                // = 0, p0 repeats the first delta, and on the last segment, p3 repeats the final
                // delta.
                Vector2 p0 = Delta(Math.Max(i - 1, 0)), d1 = Delta(i), d2 = Delta(i + 1), p3 = Delta(Math.Min(i + 2, count - 1));
                for (int j = 1; j < subdivision; j++)
                {
                    float f = j / (float)subdivision;
                    Vector2 linear = Vector2.Lerp(p1, p2, f);
                    // Subtracting each node's delta recovers its rest position. The smoothed point
                    // is the straight rest line plus the interpolated delta, the same scheme
                    // sample uses in Build.
                    Vector2 smoothed = Vector2.Lerp(p1 - d1, p2 - d2, f) + CatmullRom(p0, d1, d2, p3, f);
                    points.Add(Vector2.Lerp(linear, smoothed, smoothness));
                }
            }
        }

        return [.. points];
    }

    /// <summary>
    /// u runs along x between left and right corners, and v runs along y between top and bottom.
    /// </summary>
    private static Vector2 Bilerp(Vector2 p00, Vector2 p10, Vector2 p01, Vector2 p11, float u, float v)
    {
        Vector2 y0 = Vector2.Lerp(p00, p10, u);
        Vector2 y1 = Vector2.Lerp(p01, p11, u);
        return Vector2.Lerp(y0, y1, v);
    }

    /// <summary>
    /// Bicubic Catmull-Rom over rows cy-1..cy+2 and columns cx-1..cx+2. Each row is interpolated in
    /// u, then the four results are interpolated in v. Indices are clamped, so edge cells repeat
    /// their border nodes.
    /// </summary>
    private static Vector2 SampleCatmullRom(Vector2[] p, int horizontal, int vertical, int cx, int cy, float u, float v)
    {
        Span<Vector2> rows = stackalloc Vector2[4];
        for (int row = 0; row < 4; row++)
        {
            int y = Math.Clamp(cy - 1 + row, 0, vertical - 1) * horizontal;
            Vector2 p0 = p[Math.Clamp(cx - 1, 0, horizontal - 1) + y];
            Vector2 p1 = p[Math.Clamp(cx, 0, horizontal - 1) + y];
            Vector2 p2 = p[Math.Clamp(cx + 1, 0, horizontal - 1) + y];
            Vector2 p3 = p[Math.Clamp(cx + 2, 0, horizontal - 1) + y];
            rows[row] = CatmullRom(p0, p1, p2, p3, u);
        }
        return CatmullRom(rows[0], rows[1], rows[2], rows[3], v);
    }

    /// <summary>
    /// Uniform Catmull-Rom segment that returns p1 at t = 0 and p2 at t = 1. p0 and p3 only shape
    /// the tangents.
    /// </summary>
    private static Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
    }

    /// <summary>
    /// Uses the closed form for a 2x2 matrix: e is the squared Frobenius norm and q the
    /// determinant, so sigma max squared is (e + sqrt(e*e - 4q*q)) / 2. The Max keeps rounding from
    /// taking a square root of a negative. Example: columns (2,0) and (0,1) give e = 5 and q = 2,
    /// so the root is 3 and the result is sqrt(4) = 2.
    /// </summary>
    private static float MaxSingularValue(Vector2 col0, Vector2 col1)
    {
        float e = col0.LengthSquared() + col1.LengthSquared();
        float q = col0.X * col1.Y - col1.X * col0.Y;
        float root = MathF.Sqrt(MathF.Max(0f, e * e - 4f * q * q));
        return MathF.Sqrt(0.5f * (e + root));
    }

    private static void UpdateBounds(ref float minX, ref float minY, ref float maxX, ref float maxY, Vector2 p)
    {
        if (p.X < minX) minX = p.X;
        if (p.Y < minY) minY = p.Y;
        if (p.X > maxX) maxX = p.X;
        if (p.Y > maxY) maxY = p.Y;
    }

    /// <summary>
    /// Appends one vertex as four floats and advances i by 4.
    /// </summary>
    private static void Write(Span<float> buffer, ref int i, Vector2 deformed, Vector2 rest)
    {
        buffer[i++] = deformed.X;
        buffer[i++] = deformed.Y;
        buffer[i++] = rest.X;
        buffer[i++] = rest.Y;
    }
}
