/*
 * Packs a duplication layout into one interleaved vertex array holding two triangles per copy. The
 * caller reads VertexDataPointer and the returned counts and bounds. Build stretches each copy's
 * four placed corners over the same four input-bounds corners. The shared pinned buffer grows on
 * demand, so the pointer must be read again after each Build.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Vortice;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal sealed class CircularDuplicatorMeshBuilder
{
    private const int VerticesPerCopy = 6;
    /// <summary>
    /// Pinned so the address handed out by VertexDataPointer does not move under the GC; it starts
    /// at 60 bytes, which holds three vertices of five floats.
    /// </summary>
    private byte[] vertexBytes = GC.AllocateArray<byte>(3 * 5 * sizeof(float), pinned: true);

    public nint VertexDataPointer => Marshal.UnsafeAddrOfPinnedArrayElement(vertexBytes, 0);

    public readonly record struct Result(
        int VertexCount,
        int ByteCount,
        float Left,
        float Top,
        float Right,
        float Bottom);

    public Result Build(CircularDuplicatorLayout layout)
    {
        var vertexCount = layout.Items.Length * VerticesPerCopy;
        // With no copies, three zeroed vertices still form one degenerate triangle and the
        // reported bounds are all zero.
        if (vertexCount == 0)
        {
            EnsureCapacity(3 * 5 * sizeof(float));
            Array.Clear(vertexBytes, 0, 3 * 5 * sizeof(float));
            return new(3, 3 * 5 * sizeof(float), 0, 0, 0, 0);
        }

        var byteCount = checked(vertexCount * 5 * sizeof(float));
        EnsureCapacity(byteCount);

        var buffer = MemoryMarshal.Cast<byte, float>(vertexBytes.AsSpan(0, byteCount));
        var index = 0;

        var rect = layout.InputBounds;
        var p0 = new Vector2(rect.Left, rect.Top);
        var p1 = new Vector2(rect.Right, rect.Top);
        var p2 = new Vector2(rect.Right, rect.Bottom);
        var p3 = new Vector2(rect.Left, rect.Bottom);

        foreach (var item in layout.Items)
        {
            // The quad is split along its left-top to right-bottom diagonal into the triangles
            // LT-RT-RB and LT-RB-LB.
            Write(buffer, ref index, item.LeftTop, p0);
            Write(buffer, ref index, item.RightTop, p1);
            Write(buffer, ref index, item.RightBottom, p2);
            Write(buffer, ref index, item.LeftTop, p0);
            Write(buffer, ref index, item.RightBottom, p2);
            Write(buffer, ref index, item.LeftBottom, p3);
        }

        return new(vertexCount, byteCount, layout.Left, layout.Top, layout.Right, layout.Bottom);
    }

    private void EnsureCapacity(int requiredByteCount)
    {
        if (vertexBytes.Length >= requiredByteCount)
        {
            return;
        }

        var newLength = vertexBytes.Length;
        while (newLength < requiredByteCount)
        {
            // Doubles from the current size: two copies need 12 vertices × 20 bytes = 240, so 60
            // grows to 120, then 240. Old contents are not carried over because Build rewrites
            // every byte it reports.
            newLength = checked(newLength * 2);
        }

        vertexBytes = GC.AllocateArray<byte>(newLength, pinned: true);
    }

    /// <summary>
    /// Each vertex is five floats: the placed position, the matching input-bounds corner, then a
    /// constant 1.
    /// </summary>
    private static void Write(Span<float> buffer, ref int index, Vector2 projected, Vector2 rest)
    {
        buffer[index++] = projected.X;
        buffer[index++] = projected.Y;
        buffer[index++] = rest.X;
        buffer[index++] = rest.Y;
        buffer[index++] = 1f;
    }
}
