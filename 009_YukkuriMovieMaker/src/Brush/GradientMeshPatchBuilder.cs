/*
 * Turns a row-major grid of mesh points, each with a position, a color and optional Bézier
 * handles, into Direct2D gradient mesh patches. Build makes one cubic patch per grid cell: its
 * corner colors come from the points, and its edge control points come from the handles or, when a
 * handle is absent, from tangents estimated from neighboring points. Direct2D's Coons-patch helper
 * then supplies the four interior control points. BuildExtended calls Build, then surrounds the
 * result with straight-sided strip and corner patches that stretch the border colors out to a
 * bounding rectangle. Evaluate and Transform work on any finished patch.
 */
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Brush;

internal static class GradientMeshPatchBuilder
{
	/// <summary>
	/// Control point names read PointRowColumn: row 0 is the patch's top edge and column 0 its left
	/// edge. The result is empty when either axis has fewer than two points or when the point count
	/// differs from horizontalCount × verticalCount. The long cast keeps that product from
	/// overflowing before the comparison.
	/// </summary>
	public static GradientMeshPatch[] Build(int horizontalCount, int verticalCount, GradientMeshPointSnapshot[] points)
	{
		if (horizontalCount < 2 || verticalCount < 2)
			return [];
		if (points.Length != (long)horizontalCount * verticalCount)
			return [];

		// One patch per cell between adjacent points, so a 4×3 grid yields 3×2 = 6 patches.
		var patches = new GradientMeshPatch[checked((horizontalCount - 1) * (verticalCount - 1))];
		var index = 0;
		for (var y = 0; y < verticalCount - 1; y++)
		{
			for (var x = 0; x < horizontalCount - 1; x++)
			{
				// Cells are stored row by row, so cell (x, y) lands at y*(horizontalCount-1)+x.
				// AliasOuterEdges and the strip builders index by that layout.
				patches[index++] = BuildPatch(horizontalCount, verticalCount, points, x, y);
			}
		}
		return patches;
	}

	/// <summary>
	/// Output order is the inner patches, then a top and bottom strip patch per column
	/// (interleaved), then a left and right pair per row, then the corner patches top-left,
	/// top-right, bottom-left and bottom-right. It is empty whenever Build rejects the input.
	/// </summary>
	public static GradientMeshPatch[] BuildExtended(
		int horizontalCount,
		int verticalCount,
		GradientMeshPointSnapshot[] points,
		float left,
		float top,
		float right,
		float bottom)
	{
		var innerPatches = Build(horizontalCount, verticalCount, points);
		if (innerPatches.Length == 0)
			return [];

		// The handles are materialized once because the lazy sequence is enumerated four times
		// below.
		var usedHandles = GetUsedCustomHandles(horizontalCount, verticalCount, points).ToArray();
		// The requested bounds only ever grow, widened to reach every grid point and every used
		// custom handle. For example, left = 0 with a point at x = -5 becomes -5. DefaultIfEmpty
		// supplies a value that cannot win when no custom handle is set, since Min and Max throw
		// on an empty sequence.
		left = Math.Min(left, Math.Min(points.Min(point => point.Position.X), usedHandles.Select(handle => handle.X).DefaultIfEmpty(float.MaxValue).Min()));
		top = Math.Min(top, Math.Min(points.Min(point => point.Position.Y), usedHandles.Select(handle => handle.Y).DefaultIfEmpty(float.MaxValue).Min()));
		right = Math.Max(right, Math.Max(points.Max(point => point.Position.X), usedHandles.Select(handle => handle.X).DefaultIfEmpty(float.MinValue).Max()));
		bottom = Math.Max(bottom, Math.Max(points.Max(point => point.Position.Y), usedHandles.Select(handle => handle.Y).DefaultIfEmpty(float.MinValue).Max()));
		// Build marked the mesh border antialiased, but here that border becomes a seam shared
		// with the strip patches, so it is set aliased like the seams between inner patches.
		AliasOuterEdges(innerPatches, horizontalCount, verticalCount);

		var patches = new List<GradientMeshPatch>(innerPatches);
		AddTopAndBottomPatches(patches, innerPatches, horizontalCount, verticalCount, top, bottom);
		AddLeftAndRightPatches(patches, innerPatches, horizontalCount, verticalCount, left, right);

		// Each corner patch fills the rectangle between two bounds and a corner grid point with
		// that point's single color. Here it spans (left, top) to points[0].Position.
		patches.Add(CreateBilinearPatch(
			new Vector2(left, top),
			new Vector2(points[0].Position.X, top),
			new Vector2(left, points[0].Position.Y),
			points[0].Position,
			ToColor4(points[0].Color)));
		// points[horizontalCount - 1] is the last point of the first row.
		patches.Add(CreateBilinearPatch(
			new Vector2(points[horizontalCount - 1].Position.X, top),
			new Vector2(right, top),
			points[horizontalCount - 1].Position,
			new Vector2(right, points[horizontalCount - 1].Position.Y),
			ToColor4(points[horizontalCount - 1].Color)));
		// points[Length - horizontalCount] is the first point of the last row.
		patches.Add(CreateBilinearPatch(
			new Vector2(left, points[points.Length - horizontalCount].Position.Y),
			points[points.Length - horizontalCount].Position,
			new Vector2(left, bottom),
			new Vector2(points[points.Length - horizontalCount].Position.X, bottom),
			ToColor4(points[points.Length - horizontalCount].Color)));
		patches.Add(CreateBilinearPatch(
			points[points.Length - 1].Position,
			new Vector2(right, points[points.Length - 1].Position.Y),
			new Vector2(points[points.Length - 1].Position.X, bottom),
			new Vector2(right, bottom),
			ToColor4(points[points.Length - 1].Color)));

		return patches.ToArray();
	}

	/// <summary>
	/// Yields only user-set handles that point into some cell: left handles are skipped in column 0
	/// and right handles in the last column, and likewise up handles in row 0 and down handles in
	/// the last row. BuildPatch never reads those outward handles.
	/// </summary>
	private static IEnumerable<Vector2> GetUsedCustomHandles(int horizontalCount, int verticalCount, GradientMeshPointSnapshot[] points)
	{
		for (var y = 0; y < verticalCount; y++)
		{
			for (var x = 0; x < horizontalCount; x++)
			{
				var point = points[y * horizontalCount + x];
				if (x > 0 && point.LeftHandle is { } leftHandle) yield return leftHandle;
				if (x < horizontalCount - 1 && point.RightHandle is { } rightHandle) yield return rightHandle;
				if (y > 0 && point.UpHandle is { } upHandle) yield return upHandle;
				if (y < verticalCount - 1 && point.DownHandle is { } downHandle) yield return downHandle;
			}
		}
	}

	private static void AliasOuterEdges(GradientMeshPatch[] patches, int horizontalCount, int verticalCount)
	{
		for (var y = 0; y < verticalCount - 1; y++)
		{
			for (var x = 0; x < horizontalCount - 1; x++)
			{
				var patchIndex = y * (horizontalCount - 1) + x;
				var patch = patches[patchIndex];
				if (y == 0) patch.TopEdgeMode = PatchEdgeMode.Aliased;
				if (y == verticalCount - 2) patch.BottomEdgeMode = PatchEdgeMode.Aliased;
				if (x == 0) patch.LeftEdgeMode = PatchEdgeMode.Aliased;
				if (x == horizontalCount - 2) patch.RightEdgeMode = PatchEdgeMode.Aliased;
				// The patch was modified as a struct copy, so storing it back is what makes the
				// new edge modes stick.
				patches[patchIndex] = patch;
			}
		}
	}

	/// <summary>
	/// Each top strip patch spans from y = top down to the top edge of that column's first-row
	/// patch. Its outer edge keeps the x coordinates of the inner edge's control points and its
	/// sides are straight. It repeats the inner top corner colors, so color varies across the strip
	/// but not down it. Bottom strips mirror this against the last row at y = bottom.
	/// </summary>
	private static void AddTopAndBottomPatches(
		List<GradientMeshPatch> patches,
		GradientMeshPatch[] innerPatches,
		int horizontalCount,
		int verticalCount,
		float top,
		float bottom)
	{
		for (var x = 0; x < horizontalCount - 1; x++)
		{
			var inner = innerPatches[x];
			var corner0 = new Vector2(inner.Point00.X, top);
			var corner1 = new Vector2(inner.Point03.X, top);
			// Perimeter arguments run clockwise from the top-left corner (top edge, right edge
			// down, bottom edge right to left, left edge up). That is why the inner top edge
			// appears reversed as this patch's bottom edge.
			patches.Add(CreatePatch(
				corner0,
				new(inner.Point01.X, top),
				new(inner.Point02.X, top),
				corner1,
				Lerp(corner1, inner.Point03, 1f / 3f),
				Lerp(corner1, inner.Point03, 2f / 3f),
				inner.Point03,
				inner.Point02,
				inner.Point01,
				inner.Point00,
				Lerp(corner0, inner.Point00, 2f / 3f),
				Lerp(corner0, inner.Point00, 1f / 3f),
				inner.Color00,
				inner.Color03,
				inner.Color00,
				inner.Color03,
				PatchEdgeMode.Antialiased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased));

			// This is the last-row patch in column x; for example, horizontalCount 4 and
			// verticalCount 3 give index 3 + x.
			inner = innerPatches[(verticalCount - 2) * (horizontalCount - 1) + x];
			var corner2 = new Vector2(inner.Point30.X, bottom);
			var corner3 = new Vector2(inner.Point33.X, bottom);
			patches.Add(CreatePatch(
				inner.Point30,
				inner.Point31,
				inner.Point32,
				inner.Point33,
				Lerp(inner.Point33, corner3, 1f / 3f),
				Lerp(inner.Point33, corner3, 2f / 3f),
				corner3,
				new(inner.Point32.X, bottom),
				new(inner.Point31.X, bottom),
				corner2,
				Lerp(inner.Point30, corner2, 2f / 3f),
				Lerp(inner.Point30, corner2, 1f / 3f),
				inner.Color30,
				inner.Color33,
				inner.Color30,
				inner.Color33,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Antialiased,
				PatchEdgeMode.Aliased));
		}
	}

	/// <summary>
	/// Left and right strips apply the same construction sideways. The outer edge sits at x = left
	/// or x = right and keeps the y coordinates of the inner edge's control points. Colors repeat
	/// down the inner edge's corners, so they stay constant along each row of the strip.
	/// </summary>
	private static void AddLeftAndRightPatches(
		List<GradientMeshPatch> patches,
		GradientMeshPatch[] innerPatches,
		int horizontalCount,
		int verticalCount,
		float left,
		float right)
	{
		for (var y = 0; y < verticalCount - 1; y++)
		{
			var inner = innerPatches[y * (horizontalCount - 1)];
			var corner0 = new Vector2(left, inner.Point00.Y);
			var corner3 = new Vector2(left, inner.Point30.Y);
			patches.Add(CreatePatch(
				corner0,
				Lerp(corner0, inner.Point00, 1f / 3f),
				Lerp(corner0, inner.Point00, 2f / 3f),
				inner.Point00,
				inner.Point10,
				inner.Point20,
				inner.Point30,
				Lerp(corner3, inner.Point30, 2f / 3f),
				Lerp(corner3, inner.Point30, 1f / 3f),
				corner3,
				new(left, inner.Point20.Y),
				new(left, inner.Point10.Y),
				inner.Color00,
				inner.Color00,
				inner.Color30,
				inner.Color30,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Antialiased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased));

			// This is the last-column patch of row y, at y*(horizontalCount-1) +
			// horizontalCount-2.
			inner = innerPatches[y * (horizontalCount - 1) + horizontalCount - 2];
			var corner1 = new Vector2(right, inner.Point03.Y);
			var corner2 = new Vector2(right, inner.Point33.Y);
			patches.Add(CreatePatch(
				inner.Point03,
				Lerp(inner.Point03, corner1, 1f / 3f),
				Lerp(inner.Point03, corner1, 2f / 3f),
				corner1,
				new(right, inner.Point13.Y),
				new(right, inner.Point23.Y),
				corner2,
				Lerp(inner.Point33, corner2, 2f / 3f),
				Lerp(inner.Point33, corner2, 1f / 3f),
				inner.Point33,
				inner.Point23,
				inner.Point13,
				inner.Color03,
				inner.Color03,
				inner.Color33,
				inner.Color33,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Aliased,
				PatchEdgeMode.Antialiased));
		}
	}

	/// <summary>
	/// Evaluates the tensor-product cubic Bézier surface, where u runs along columns (left to
	/// right) and v along rows (top to bottom). For example, u=1, v=0 gives weights
	/// [0,0,0,1]×[1,0,0,0], which returns Point03. Values outside 0..1 are not clamped and
	/// extrapolate.
	/// </summary>
	public static Vector2 Evaluate(GradientMeshPatch patch, float u, float v)
	{
		var uBasis = GetCubicBasis(u);
		var vBasis = GetCubicBasis(v);
		var result = Vector2.Zero;
		for (var y = 0; y < 4; y++)
		{
			for (var x = 0; x < 4; x++)
			{
				result += GetPatchPoint(patch, x, y) * uBasis[x] * vBasis[y];
			}
		}
		return result;
	}

	/// <summary>
	/// Only the 16 control points move; colors and edge modes are kept. Since Bézier surfaces are
	/// affine-invariant, the result is the mapped original surface.
	/// </summary>
	public static GradientMeshPatch Transform(GradientMeshPatch patch, Matrix3x2 transform)
	{
		patch.Point00 = Vector2.Transform(patch.Point00, transform);
		patch.Point01 = Vector2.Transform(patch.Point01, transform);
		patch.Point02 = Vector2.Transform(patch.Point02, transform);
		patch.Point03 = Vector2.Transform(patch.Point03, transform);
		patch.Point10 = Vector2.Transform(patch.Point10, transform);
		patch.Point11 = Vector2.Transform(patch.Point11, transform);
		patch.Point12 = Vector2.Transform(patch.Point12, transform);
		patch.Point13 = Vector2.Transform(patch.Point13, transform);
		patch.Point20 = Vector2.Transform(patch.Point20, transform);
		patch.Point21 = Vector2.Transform(patch.Point21, transform);
		patch.Point22 = Vector2.Transform(patch.Point22, transform);
		patch.Point23 = Vector2.Transform(patch.Point23, transform);
		patch.Point30 = Vector2.Transform(patch.Point30, transform);
		patch.Point31 = Vector2.Transform(patch.Point31, transform);
		patch.Point32 = Vector2.Transform(patch.Point32, transform);
		patch.Point33 = Vector2.Transform(patch.Point33, transform);
		return patch;
	}

	/// <summary>
	/// These are cubic Bernstein weights, which always sum to 1; at 0.5 they are [0.125, 0.375,
	/// 0.375, 0.125].
	/// </summary>
	private static float[] GetCubicBasis(float value)
	{
		var inverse = 1 - value;
		return [inverse * inverse * inverse, 3 * value * inverse * inverse, 3 * value * value * inverse, value * value * value];
	}

	/// <summary>
	/// Maps (column, row) to Point{row}{column}; any index outside 0..3 throws.
	/// </summary>
	private static Vector2 GetPatchPoint(GradientMeshPatch patch, int x, int y) => (x, y) switch
	{
		(0, 0) => patch.Point00,
		(1, 0) => patch.Point01,
		(2, 0) => patch.Point02,
		(3, 0) => patch.Point03,
		(0, 1) => patch.Point10,
		(1, 1) => patch.Point11,
		(2, 1) => patch.Point12,
		(3, 1) => patch.Point13,
		(0, 2) => patch.Point20,
		(1, 2) => patch.Point21,
		(2, 2) => patch.Point22,
		(3, 2) => patch.Point23,
		(0, 3) => patch.Point30,
		(1, 3) => patch.Point31,
		(2, 3) => patch.Point32,
		(3, 3) => patch.Point33,
		_ => throw new ArgumentOutOfRangeException(),
	};

	/// <summary>
	/// Every edge is a straight segment with its inner control points at one and two thirds. All
	/// four corners get the same color, and every edge is aliased.
	/// </summary>
	private static GradientMeshPatch CreateBilinearPatch(Vector2 point00, Vector2 point03, Vector2 point30, Vector2 point33, Color4 color) => CreatePatch(
		point00,
		Lerp(point00, point03, 1f / 3f),
		Lerp(point00, point03, 2f / 3f),
		point03,
		Lerp(point03, point33, 1f / 3f),
		Lerp(point03, point33, 2f / 3f),
		point33,
		Lerp(point30, point33, 2f / 3f),
		Lerp(point30, point33, 1f / 3f),
		point30,
		Lerp(point00, point30, 2f / 3f),
		Lerp(point00, point30, 1f / 3f),
		color,
		color,
		color,
		color,
		PatchEdgeMode.Aliased,
		PatchEdgeMode.Aliased,
		PatchEdgeMode.Aliased,
		PatchEdgeMode.Aliased);

	/// <summary>
	/// Takes the 12 perimeter control points in the clockwise order Direct2D's Coons helper expects
	/// and derives the four interior points from them. Colors sit at the four corners.
	/// </summary>
	private static GradientMeshPatch CreatePatch(
		Vector2 point00,
		Vector2 point01,
		Vector2 point02,
		Vector2 point03,
		Vector2 point13,
		Vector2 point23,
		Vector2 point33,
		Vector2 point32,
		Vector2 point31,
		Vector2 point30,
		Vector2 point20,
		Vector2 point10,
		Color4 color00,
		Color4 color03,
		Color4 color30,
		Color4 color33,
		PatchEdgeMode topEdgeMode,
		PatchEdgeMode leftEdgeMode,
		PatchEdgeMode bottomEdgeMode,
		PatchEdgeMode rightEdgeMode)
	{
		// These placeholders are overwritten through the ref arguments.
		Vector2 point11 = default, point12 = default, point21 = default, point22 = default;
		D2D1.D2D1GetGradientMeshInteriorPointsFromCoonsPatch(
			point00,
			point01,
			point02,
			point03,
			point13,
			point23,
			point33,
			point32,
			point31,
			point30,
			point20,
			point10,
			ref point11,
			ref point12,
			ref point21,
			ref point22);
		return new()
		{
			Point00 = point00,
			Point01 = point01,
			Point02 = point02,
			Point03 = point03,
			Point10 = point10,
			Point11 = point11,
			Point12 = point12,
			Point13 = point13,
			Point20 = point20,
			Point21 = point21,
			Point22 = point22,
			Point23 = point23,
			Point30 = point30,
			Point31 = point31,
			Point32 = point32,
			Point33 = point33,
			Color00 = color00,
			Color03 = color03,
			Color30 = color30,
			Color33 = color33,
			TopEdgeMode = topEdgeMode,
			LeftEdgeMode = leftEdgeMode,
			BottomEdgeMode = bottomEdgeMode,
			RightEdgeMode = rightEdgeMode,
		};
	}

	private static Vector2 Lerp(Vector2 from, Vector2 to, float amount)
		=> Vector2.Lerp(from, to, amount);

	/// <summary>
	/// The top edge uses the right handle of (x, y) and the left handle of (x+1, y). The left edge
	/// uses the down handle of (x, y) and the up handle of (x, y+1). Neighboring cells read the
	/// very same handles, so their shared edges coincide.
	/// </summary>
	private static GradientMeshPatch BuildPatch(int horizontalCount, int verticalCount, GradientMeshPointSnapshot[] points, int x, int y)
	{
		var point00 = GetPosition(points, horizontalCount, x, y);
		var point03 = GetPosition(points, horizontalCount, x + 1, y);
		var point30 = GetPosition(points, horizontalCount, x, y + 1);
		var point33 = GetPosition(points, horizontalCount, x + 1, y + 1);

		var point01 = GetHandlePosition(horizontalCount, verticalCount, points, x, y, GradientMeshHandleDirection.Right);
		var point02 = GetHandlePosition(horizontalCount, verticalCount, points, x + 1, y, GradientMeshHandleDirection.Left);
		var point31 = GetHandlePosition(horizontalCount, verticalCount, points, x, y + 1, GradientMeshHandleDirection.Right);
		var point32 = GetHandlePosition(horizontalCount, verticalCount, points, x + 1, y + 1, GradientMeshHandleDirection.Left);
		var point10 = GetHandlePosition(horizontalCount, verticalCount, points, x, y, GradientMeshHandleDirection.Down);
		var point20 = GetHandlePosition(horizontalCount, verticalCount, points, x, y + 1, GradientMeshHandleDirection.Up);
		var point13 = GetHandlePosition(horizontalCount, verticalCount, points, x + 1, y, GradientMeshHandleDirection.Down);
		var point23 = GetHandlePosition(horizontalCount, verticalCount, points, x + 1, y + 1, GradientMeshHandleDirection.Up);

		Vector2 point11 = default, point12 = default, point21 = default, point22 = default;
		D2D1.D2D1GetGradientMeshInteriorPointsFromCoonsPatch(
			point00,
			point01,
			point02,
			point03,
			point13,
			point23,
			point33,
			point32,
			point31,
			point30,
			point20,
			point10,
			ref point11,
			ref point12,
			ref point21,
			ref point22);

		// An edge is antialiased only where it lies on the mesh's outer boundary; seams between
		// cells stay aliased.
		return new()
		{
			Point00 = point00,
			Point01 = point01,
			Point02 = point02,
			Point03 = point03,
			Point10 = point10,
			Point11 = point11,
			Point12 = point12,
			Point13 = point13,
			Point20 = point20,
			Point21 = point21,
			Point22 = point22,
			Point23 = point23,
			Point30 = point30,
			Point31 = point31,
			Point32 = point32,
			Point33 = point33,
			Color00 = ToColor4(points[y * horizontalCount + x].Color),
			Color03 = ToColor4(points[y * horizontalCount + x + 1].Color),
			Color30 = ToColor4(points[(y + 1) * horizontalCount + x].Color),
			Color33 = ToColor4(points[(y + 1) * horizontalCount + x + 1].Color),
			TopEdgeMode = y == 0 ? PatchEdgeMode.Antialiased : PatchEdgeMode.Aliased,
			LeftEdgeMode = x == 0 ? PatchEdgeMode.Antialiased : PatchEdgeMode.Aliased,
			BottomEdgeMode = y == verticalCount - 2 ? PatchEdgeMode.Antialiased : PatchEdgeMode.Aliased,
			RightEdgeMode = x == horizontalCount - 2 ? PatchEdgeMode.Antialiased : PatchEdgeMode.Aliased,
		};
	}

	private static Vector2 GetPosition(GradientMeshPointSnapshot[] points, int horizontalCount, int x, int y)
		=> points[y * horizontalCount + x].Position;

	/// <summary>
	/// A set handle wins; otherwise the handle sits a third of the estimated tangent from the
	/// point. For example, points at x = 0, 10 and 30 in one row give the middle point a tangent of
	/// 15, so its left handle lands at 5 and its right handle at 15.
	/// </summary>
	internal static Vector2 GetHandlePosition(
		int horizontalCount,
		int verticalCount,
		GradientMeshPointSnapshot[] points,
		int x,
		int y,
		GradientMeshHandleDirection direction)
	{
		var point = points[y * horizontalCount + x];
		return direction switch
		{
			GradientMeshHandleDirection.Left => point.LeftHandle ?? point.Position - GetHorizontalTangent(points, horizontalCount, x, y) / 3,
			GradientMeshHandleDirection.Right => point.RightHandle ?? point.Position + GetHorizontalTangent(points, horizontalCount, x, y) / 3,
			GradientMeshHandleDirection.Up => point.UpHandle ?? point.Position - GetVerticalTangent(points, horizontalCount, verticalCount, x, y) / 3,
			GradientMeshHandleDirection.Down => point.DownHandle ?? point.Position + GetVerticalTangent(points, horizontalCount, verticalCount, x, y) / 3,
			_ => throw new ArgumentOutOfRangeException(nameof(direction)),
		};
	}

	/// <summary>
	/// The end columns use a one-sided difference, and interior columns use half the span between
	/// both neighbors.
	/// </summary>
	private static Vector2 GetHorizontalTangent(GradientMeshPointSnapshot[] points, int horizontalCount, int x, int y)
	{
		if (x == 0)
			return GetPosition(points, horizontalCount, 1, y) - GetPosition(points, horizontalCount, 0, y);
		if (x == horizontalCount - 1)
			return GetPosition(points, horizontalCount, x, y) - GetPosition(points, horizontalCount, x - 1, y);
		return (GetPosition(points, horizontalCount, x + 1, y) - GetPosition(points, horizontalCount, x - 1, y)) / 2;
	}

	/// <summary>
	/// Same rule vertically: one-sided at the first and last rows, and a central difference
	/// elsewhere.
	/// </summary>
	private static Vector2 GetVerticalTangent(GradientMeshPointSnapshot[] points, int horizontalCount, int verticalCount, int x, int y)
	{
		if (y == 0)
			return GetPosition(points, horizontalCount, x, 1) - GetPosition(points, horizontalCount, x, 0);
		if (y == verticalCount - 1)
			return GetPosition(points, horizontalCount, x, y) - GetPosition(points, horizontalCount, x, y - 1);
		return (GetPosition(points, horizontalCount, x, y + 1) - GetPosition(points, horizontalCount, x, y - 1)) / 2;
	}

	/// <summary>
	/// Byte channels are scaled to 0..1, so 255 becomes 1.0 and 128 becomes about 0.502. Alpha is
	/// scaled the same way and is not applied to the color channels.
	/// </summary>
	private static Color4 ToColor4(System.Windows.Media.Color color)
		=> new(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
}
