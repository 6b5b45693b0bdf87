/*
 * Orders 3D quads back to front for painting, using the same perspective the shader applies, and
 * splits a quad wherever it crosses another quad's plane. Sort builds a BSP tree: the first quad's
 * plane becomes the root, and each later quad is routed to the front or back by signed distance,
 * or split in two when it straddles a plane. Walking the tree from far to near relative to Eye
 * yields fragments in paint order. Each fragment keeps its source quad index and the 3D cut
 * segments that produced it, and CreateScreenMaskPolygon turns those cuts into a 2D clip region.
 * RequiresBspOrdering is a cheaper pairwise test that decides whether two quads need this ordering
 * at all.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using YukkuriMovieMaker.Commons;
using System.Windows;

namespace YukkuriMovieMaker.Player.Video;

internal static class PlaneSplitBsp
{
    // The 3D shader projects o.x / (1 - o.z / 1000), looking toward positive Z from z = +1000.
    public static readonly Vector3 Eye = new(0, 0, 1000);
    /// <summary>
    /// Project divides by 1 - z / 1000, so a vertex at (100, 50, 500) lands at (200, 100), and z =
    /// 1000 divides by zero.
    /// </summary>
    public const float PerspectiveDistance = 1000;
    /// <summary>
    /// This is the world-unit tolerance for the plane-side tests. TryGetPlane also uses it as the
    /// minimum length of the summed cross product.
    /// </summary>
    public const float Epsilon = 0.01f;
    /// <summary>
    /// The cap applies to the running count of fragments, which starts at the input quad count and
    /// grows by one per split. Exceeding it makes Sort return null.
    /// </summary>
    private const int MaxFragments = 256;

    public static Vector2 Project(Vector3 v)
    {
        return new Vector2(v.X, v.Y) / (1 - v.Z / PerspectiveDistance);
    }

    /// <summary>
    /// The generalized BSP handles narrowly near-coplanar quads too.
    /// A broader tolerance misses real reversals inside a stack, while a stricter
    /// hardware epsilon leaves a nearly coplanar pivot lap floating above a face.
    /// </summary>
    public static bool RequiresBspOrdering(Vector3[] a, Vector3[] b)
    {
        // Only a's plane is used in the test; b's plane is computed only to reject a degenerate b,
        // so the check is not symmetric in a and b.
        if (!TryGetPlane(a, out var normalA, out var dA) || !TryGetPlane(b, out _, out _))
        {
            return false;
        }

        // Coplanar quads are peers, not occluders. Their depth order changes with
        // camera angle, so any normal significance threshold makes a stack wobble.
        if (IsCoplanar(b, normalA, dA))
        {
            return false;
        }

        // The comparison uses <=, so projected boxes that only share an edge or a corner still
        // count as overlapping.
        return ScreenBoundsOverlap(a, b);
    }

    /// <summary>
    /// Perspective-correct painter sort.
    /// </summary>
    public static List<Fragment>? Sort(IReadOnlyList<Vector3[]> quads)
    {
        // Sort returns null when the first quad is degenerate or the fragment cap is exceeded. A
        // later degenerate quad does not cause a failure; it ends up stored in an existing node's
        // list.
        Node? root = null;
        var fragmentCount = quads.Count;

        for (var input = 0; input < quads.Count; input++)
        {
            // ToArray copies the vertices, so splitting never alters the caller's arrays. An
            // unsplit quad starts with no cuts.
            var poly = new Poly(input, quads[input].ToArray(), []);
            if (root == null)
            {
                if (!TryGetPlane(poly.Vertices, out var normal, out var d))
                {
                    return null;
                }

                root = new Node(normal, d);
                root.Polys.Add(poly);
                continue;
            }

            if (!Insert(root, poly, ref fragmentCount))
            {
                return null;
            }
        }

        var result = new List<Fragment>(fragmentCount);
        Traverse(root, result);
        return result;
    }

    /// <summary>
    /// Reconstructs the side of the split line that contains this fragment.
    /// A per-pixel depth comparison would answer a different question: whether a
    /// different part of the same original layer is nearer to the camera.
    /// </summary>
    public static List<Vector2>? CreateScreenMaskPolygon(Fragment fragment, Vector2 boundsMin, Vector2 boundsMax)
    {
        var support = Vector2.Zero;
        foreach (var vertex in fragment.Vertices)
        {
            support += Project(vertex);
        }

        // The support point is the centroid of the projected vertices; for each cut it decides
        // which side of the cut line belongs to this fragment.
        support /= fragment.Vertices.Length;

        // The region starts as the full bounds rectangle and is narrowed by one half-plane per
        // cut.
        var polygon = new List<Vector2>
        {
            new(boundsMin.X, boundsMin.Y),
            new(boundsMax.X, boundsMin.Y),
            new(boundsMax.X, boundsMax.Y),
            new(boundsMin.X, boundsMax.Y),
        };

        foreach (var (a3, b3) in fragment.Cuts)
        {
            var a = Project(a3);
            var direction = Project(b3) - a;
            // A cut that projects to a single point defines no line, so no mask can be built.
            if (direction.LengthSquared() < 1e-12f)
            {
                return null;
            }

            var supportSide = Cross(direction, support - a);
            // When the centroid lies on the cut line, its side is ambiguous, so the method gives
            // up instead of guessing.
            if (MathF.Abs(supportSide) < 1e-6f)
            {
                return null;
            }

            // A positive cross product means the support point lies left of the direction, and
            // ClipByHalfPlane keeps the points whose cross value has the same sign.
            polygon = ClipByHalfPlane(polygon, a, direction, MathF.Sign(supportSide));
            if (polygon.Count < 3)
            {
                return null;
            }
        }

        return polygon;
    }

    public static bool IsValidQuad(Vector3[] quad)
    {
        return TryGetPlane(quad, out _, out _);
    }

    /// <summary>
    /// A node holds the plane normal · p + D = 0. Polys holds the quads lying on that plane within
    /// Epsilon, plus any degenerate pieces attached here.
    /// </summary>
    private sealed class Node(Vector3 normal, float d)
    {
        public readonly Vector3 Normal = normal;
        public readonly float D = d;
        public readonly List<Poly> Polys = [];
        public Node? Front;
        public Node? Back;
    }

    /// <summary>
    /// Every split gives each half its own copy of the parent's cut list plus the new cut, so
    /// sibling fragments never share a list.
    /// </summary>
    private sealed record Poly(int Index, Vector3[] Vertices, List<(Vector3 A, Vector3 B)> Cuts);

    public sealed record Fragment(int Index, Vector3[] Vertices, IReadOnlyList<(Vector3 A, Vector3 B)> Cuts);

    private static bool Insert(Node node, Poly poly, ref int fragmentCount)
    {
        while (true)
        {
            var distances = new float[poly.Vertices.Length];
            var hasFront = false;
            var hasBack = false;

            for (var i = 0; i < poly.Vertices.Length; i++)
            {
                // The signed distance is positive on the side the normal points to, which counts
                // as the front.
                var distance = Vector3.Dot(node.Normal, poly.Vertices[i]) + node.D;
                distances[i] = distance;
                hasFront |= distance > Epsilon;
                hasBack |= distance < -Epsilon;
            }

            // All vertices lie within Epsilon of the plane, so the quad is treated as coplanar and
            // stored at this node.
            if (!hasFront && !hasBack)
            {
                node.Polys.Add(poly);
                return true;
            }

            if (hasFront && hasBack)
            {
                // When no usable split line exists, the whole quad goes to the side with more
                // clearly separated vertices, and a tie goes to the front. For example, three
                // front vertices and one back vertex send the quad to the front.
                if (!TrySplit(poly, distances, out var front, out var back))
                {
                    var frontVertices = distances.Count(d => d > Epsilon);
                    var backVertices = distances.Count(d => d < -Epsilon);
                    if (frontVertices >= backVertices)
                    {
                        hasBack = false;
                    }
                    else
                    {
                        hasFront = false;
                    }
                }
                else
                {
                    // One split turns one piece into two, so the fragment count grows by exactly
                    // one.
                    fragmentCount++;
                    if (fragmentCount > MaxFragments)
                    {
                        return false;
                    }

                    // The front half is inserted first, and because of &&, the back half is
                    // skipped once the front insertion has already hit the cap.
                    return InsertOrAttach(node, front!, true, ref fragmentCount) && InsertOrAttach(node, back!, false, ref fragmentCount);
                }
            }

            if (hasFront)
            {
                if (node.Front == null)
                {
                    // At an empty slot, the quad becomes a new leaf node with its own plane.
                    return AttachAsChild(node, poly, true);
                }

                node = node.Front;
            }
            else
            {
                if (node.Back == null)
                {
                    return AttachAsChild(node, poly, false);
                }

                node = node.Back;
            }
        }
    }

    private static bool InsertOrAttach(Node node, Poly poly, bool isFront, ref int fragmentCount)
    {
        var child = isFront ? node.Front : node.Back;
        return child == null ? AttachAsChild(node, poly, isFront) : Insert(child, poly, ref fragmentCount);
    }

    private static bool AttachAsChild(Node node, Poly poly, bool isFront)
    {
        // A piece too small to define a plane cannot become a node, so it is drawn together with
        // this node's polys.
        if (!TryGetPlane(poly.Vertices, out var normal, out var d))
        {
            node.Polys.Add(poly);
            return true;
        }

        var child = new Node(normal, d);
        child.Polys.Add(poly);

        if (isFront)
        {
            node.Front = child;
        }
        else
        {
            node.Back = child;
        }

        return true;
    }

    private static bool TrySplit(Poly poly, float[] distances, out Poly? front, out Poly? back)
    {
        var count = poly.Vertices.Length;
        var frontVertices = new List<Vector3>(count + 1);
        var backVertices = new List<Vector3>(count + 1);
        var boundary = new List<Vector3>(4);

        for (var i = 0; i < count; i++)
        {
            var current = poly.Vertices[i];
            var currentDistance = distances[i];
            var next = poly.Vertices[(i + 1) % count];
            var nextDistance = distances[(i + 1) % count];

            // Vertices within Epsilon of the plane go into both halves and also count as boundary
            // points.
            if (currentDistance >= -Epsilon)
            {
                frontVertices.Add(current);
            }

            if (currentDistance <= Epsilon)
            {
                backVertices.Add(current);
            }

            if (MathF.Abs(currentDistance) <= Epsilon)
            {
                boundary.Add(current);
            }

            // Only a strict crossing is interpolated, with t between 0 and 1. For example,
            // distances 2 and -6 give t = 2 / 8 = 0.25 along the edge.
            if ((currentDistance > Epsilon && nextDistance < -Epsilon) || (currentDistance < -Epsilon && nextDistance > Epsilon))
            {
                var t = currentDistance / (currentDistance - nextDistance);
                var intersection = Vector3.Lerp(current, next, t);
                frontVertices.Add(intersection);
                backVertices.Add(intersection);
                boundary.Add(intersection);
            }
        }

        // The cut is the longest chord between the boundary points. Both halves record the same
        // segment, and each recovers its own side later from its centroid.
        if (!TryGetFarthestPair(boundary, out var cut))
        {
            front = back = null;
            return false;
        }

        var frontCuts = new List<(Vector3 A, Vector3 B)>(poly.Cuts) { cut };
        var backCuts = new List<(Vector3 A, Vector3 B)>(poly.Cuts) { cut };

        front = new Poly(poly.Index, frontVertices.ToArray(), frontCuts);
        back = new Poly(poly.Index, backVertices.ToArray(), backCuts);
        return true;
    }

    private static bool TryGetFarthestPair(List<Vector3> points, out (Vector3 A, Vector3 B) pair)
    {
        pair = default;
        var bestDistance = 0f;

        for (var a = 0; a < points.Count; a++)
        {
            for (var b = a + 1; b < points.Count; b++)
            {
                var distance = Vector3.DistanceSquared(points[a], points[b]);
                if (distance > bestDistance)
                {
                    bestDistance = distance;
                    pair = (points[a], points[b]);
                }
            }
        }

        // The threshold is a squared distance, so a chord shorter than 0.01 units counts as no
        // cut.
        return bestDistance > 0.0001f;
    }

    private static void Traverse(Node? node, List<Fragment> output)
    {
        if (node == null)
        {
            return;
        }

        // When the eye is on the front side, or exactly on the plane, the back subtree is painted
        // first as the far one.
        var far = Vector3.Dot(node.Normal, Eye) + node.D >= 0 ? node.Back : node.Front;
        // The near child is picked by identity, which still gives the right child when far is
        // null.
        var near = ReferenceEquals(far, node.Back) ? node.Front : node.Back;

        Traverse(far, output);

        // Coplanar quads are emitted by ascending source index, so a later input quad is painted
        // over an earlier one at the same depth.
        foreach (var poly in node.Polys.OrderBy(p => p.Index))
        {
            output.Add(new Fragment(poly.Index, poly.Vertices, poly.Cuts));
        }

        Traverse(near, output);
    }

    private static bool TryGetPlane(Vector3[] vertices, out Vector3 normal, out float d)
    {
        normal = default;
        d = 0;

        if (vertices.Length < 3)
        {
            return false;
        }

        // The sum of cross products of consecutive vertices is twice the polygon's area along its
        // normal. A length below Epsilon therefore rejects collinear or tiny quads, with an area
        // under about 0.005. The normal's direction follows the vertex winding.
        var accumulated = Vector3.Zero;
        var center = Vector3.Zero;
        for (var i = 0; i < vertices.Length; i++)
        {
            var current = vertices[i];
            var next = vertices[(i + 1) % vertices.Length];
            accumulated += Vector3.Cross(current, next);
            center += current;
        }

        center /= vertices.Length;
        var length = accumulated.Length();
        if (length < Epsilon)
        {
            return false;
        }

        normal = accumulated / length;
        // The plane passes through the vertex centroid, so vertices of a slightly non-planar quad
        // fall on both sides of it.
        d = -Vector3.Dot(normal, center);
        return true;
    }

    private static bool IsCoplanar(Vector3[] vertices, Vector3 normal, float d)
    {
        foreach (var vertex in vertices)
        {
            if (MathF.Abs(Vector3.Dot(normal, vertex) + d) > Epsilon)
            {
                return false;
            }
        }

        return true;
    }

    internal static (Vector2 Min, Vector2 Max) GetScreenBounds(Vector3[] vertices)
    {
        // With no vertices, the inverted starting values are returned unchanged.
        var min = new Vector2(float.MaxValue);
        var max = new Vector2(float.MinValue);

        foreach (var vertex in vertices)
        {
            var projected = Project(vertex);
            min = Vector2.Min(min, projected);
            max = Vector2.Max(max, projected);
        }

        return (min, max);
    }

    private static bool ScreenBoundsOverlap(Vector3[] a, Vector3[] b)
    {
        var (minA, maxA) = GetScreenBounds(a);
        var (minB, maxB) = GetScreenBounds(b);

        return minA.X <= maxB.X && minB.X <= maxA.X && minA.Y <= maxB.Y && minB.Y <= maxA.Y;
    }


    /// <summary>
    /// This is the z component of the 3D cross product; it is positive when b lies
    /// counter-clockwise from a.
    /// </summary>
    private static float Cross(Vector2 a, Vector2 b)
    {
        return a.X * b.Y - a.Y * b.X;
    }

    private static List<Vector2> ClipByHalfPlane(List<Vector2> polygon, Vector2 a, Vector2 direction, float sign)
    {
        // This clips a polygon against one line. Points with value ≥ 0, including those exactly on
        // the line, are kept, and an interpolated point is added wherever an edge strictly crosses
        // the line.
        var result = new List<Vector2>(polygon.Count + 1);

        for (var i = 0; i < polygon.Count; i++)
        {
            var current = polygon[i];
            var next = polygon[(i + 1) % polygon.Count];
            var currentValue = Cross(direction, current - a) * sign;
            var nextValue = Cross(direction, next - a) * sign;

            if (currentValue >= 0)
            {
                result.Add(current);
            }

            if ((currentValue > 0 && nextValue < 0) || (currentValue < 0 && nextValue > 0))
            {
                result.Add(Vector2.Lerp(current, next, currentValue / (currentValue - nextValue)));
            }
        }

        return result;
    }
}
