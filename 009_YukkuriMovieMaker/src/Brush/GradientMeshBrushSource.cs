/*
 * Turns a GradientMeshBrushParameter into a Direct2D brush. Each Update reads the point snapshots
 * and maps them into local coordinates. It rebuilds only when the grid size, the extension flag,
 * the transform or the transformed snapshots differ from the cached ones. A rebuild creates mesh
 * patches in local space, transforms them, draws the resulting gradient mesh into a command list
 * and wraps that list in an image brush. GradientMeshCoordinateHelper supplies the shared
 * coordinate math: percentage-to-local scaling, the bounds-centered transform and its inverse
 * bounds. The brush, mesh and command list are all tracked by one DisposeCollector, released in
 * Dispose.
 */
using System.Numerics;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Brush
{
    internal sealed class GradientMeshBrushSource : IBrushSource2
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly GradientMeshBrushParameter item;

        public ID2D1Brush Brush => brush;

        /// <summary>
        /// Owns the brush, mesh and command list; RecreateBrush removes and disposes the old ones
        /// before creating replacements.
        /// </summary>
        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// Transformed snapshots from the last rebuild, compared with new ones to decide whether
        /// the brush can be reused.
        /// </summary>
        private GradientMeshPointSnapshot[] snapshots = [];

        /// <summary>
        /// Forces the first Update to build the brush, since the cached fields still hold defaults.
        /// </summary>
        private bool isFirst = true;
        private ID2D1Brush brush;
        private ID2D1GradientMesh? gradientMesh;
        private ID2D1CommandList? commandList;
        private int horizontalCount;
        private int verticalCount;
        private bool extendOutside;
        private Matrix3x2 transform;

        public GradientMeshBrushSource(IGraphicsDevicesAndContext devices, GradientMeshBrushParameter item)
        {
            this.devices = devices;
            this.item = item;
            // A fully transparent brush keeps Brush non-null before the first Update.
            brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
            disposer.Collect(brush);
        }

        /// <summary>
        /// Returns true only when the brush was rebuilt; false means the previous brush still
        /// matches this frame.
        /// </summary>
        public bool Update(BrushSourceDescription desc)
        {
            var tlsd = desc.TimelineItemSourceDescription;
            var frame = tlsd.ItemPosition.Frame;
            var length = tlsd.ItemDuration.Frame;
            var fps = tlsd.FPS;
            var horizontalCount = item.HorizontalCount;
            var verticalCount = item.VerticalCount;
            var extendOutside = item.ExtendOutside;
            var matrix = item.CreateBrushMatrix(tlsd);
            var transform = GradientMeshCoordinateHelper.CreateTransform(desc.Bounds, matrix);

            // First step: logical positions, relative to the mesh center, are scaled into local
            // units, which in Normalized mode are percentages of the bounds size.
            var logicalSnapshots = item.GetLogicalPointSnapshots(frame, length, fps)
                .Select(snapshot => MapSnapshot(snapshot, position => GradientMeshCoordinateHelper.ToLocal(position, item.CoordinateMode, desc.Bounds)))
                .ToArray();
            // Second step applies the bounds-centered transform. These fully transformed points
            // serve only the cache comparison; the rebuild receives the local ones and transforms
            // the patches afterwards.
            var snapshots = logicalSnapshots.Select(snapshot => MapSnapshot(snapshot, position => Vector2.Transform(position, transform))).ToArray();

            if (!isFirst &&
                this.horizontalCount == horizontalCount &&
                this.verticalCount == verticalCount &&
                this.extendOutside == extendOutside &&
                this.transform == transform &&
                AreSnapshotsEquivalentForCache(this.snapshots, snapshots))
            {
                return false;
            }

            // The cache fields are written after RecreateBrush, so they describe the brush now
            // held.
            RecreateBrush(horizontalCount, verticalCount, logicalSnapshots, extendOutside, transform);
            isFirst = false;
            this.horizontalCount = horizontalCount;
            this.verticalCount = verticalCount;
            this.extendOutside = extendOutside;
            this.transform = transform;
            this.snapshots = snapshots;

            return true;
        }

        /// <summary>
        /// Applies map to the position and each non-null handle, keeps null handles null and leaves
        /// other members such as color as they are through the with copy.
        /// </summary>
        private static GradientMeshPointSnapshot MapSnapshot(GradientMeshPointSnapshot snapshot, Func<Vector2, Vector2> map)
        {
            return snapshot with
            {
                Position = map(snapshot.Position),
                LeftHandle = snapshot.LeftHandle is { } left ? map(left) : null,
                RightHandle = snapshot.RightHandle is { } right ? map(right) : null,
                UpHandle = snapshot.UpHandle is { } up ? map(up) : null,
                DownHandle = snapshot.DownHandle is { } down ? map(down) : null,
            };
        }

        /// <summary>
        /// Compares element by element using the snapshot record's value equality; arrays of
        /// different length are unequal and two empty arrays are equal.
        /// </summary>
        internal static bool AreSnapshotsEquivalentForCache(GradientMeshPointSnapshot[] cachedSnapshots, GradientMeshPointSnapshot[] currentSnapshots)
        {
            return cachedSnapshots.AsSpan().SequenceEqual(currentSnapshots);
        }

        private void RecreateBrush(int horizontalCount, int verticalCount, GradientMeshPointSnapshot[] snapshots, bool extendOutside, Matrix3x2 transform)
        {
            // Old objects are removed from the disposer and disposed first, so repeated rebuilds
            // do not pile up device resources.
            disposer.RemoveAndDispose(ref brush);
            if (commandList is not null) disposer.RemoveAndDispose(ref commandList);
            if (gradientMesh is not null) disposer.RemoveAndDispose(ref gradientMesh);

            var maxSize = devices.DeviceContext.MaximumBitmapSize;
            // The output area is a square around the origin just inside half the maximum bitmap
            // size; with a maximum of 16384 it spans -8191 to 8191 on both axes.
            var maxBound = (float)maxSize / 2 - 1;
            var outputBounds = new Vortice.RawRectF(-maxBound, -maxBound, maxBound, maxBound);
            var patches = BuildTransformedPatches(horizontalCount, verticalCount, snapshots, extendOutside, outputBounds, transform);
            // No patches, for example from an invalid grid, leaves a transparent brush, so callers
            // still get a brush.
            if (patches.Length == 0)
            {
                brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
                disposer.Collect(brush);
                return;
            }

            gradientMesh = devices.DeviceContext.CreateGradientMesh(patches, patches.Length);
            disposer.Collect(gradientMesh);

            commandList = devices.DeviceContext.CreateCommandList();
            disposer.Collect(commandList);

            // The mesh is recorded by making the command list the draw target; clearing with null
            // starts from transparent. The target is reset before Close because a command list
            // must be closed before it can be used as an image.
            devices.DeviceContext.Target = commandList;
            devices.DeviceContext.BeginDraw();
            devices.DeviceContext.Clear(null);
            devices.DeviceContext.DrawGradientMesh(gradientMesh);
            devices.DeviceContext.EndDraw();

            devices.DeviceContext.Target = null;
            commandList.Close();

            // The image brush samples a maxSize square centered on the origin with clamped edges,
            // so areas outside it repeat the border colors.
            brush = devices.DeviceContext.CreateImageBrush(
                commandList,
                new ImageBrushProperties(new Vortice.Mathematics.Rect(-maxSize / 2f, -maxSize / 2f, maxSize, maxSize), Vortice.Direct2D1.ExtendMode.Clamp, Vortice.Direct2D1.ExtendMode.Clamp, InterpolationMode.HighQualityCubic),
                new BrushProperties(1.0f, Matrix3x2.CreateTranslation(-maxSize / 2f, -maxSize / 2f))
                );
            disposer.Collect(brush);
        }

        /// <summary>
        /// Extended mode needs the output rectangle expressed in untransformed space, so that the
        /// outer patches reach the output edges once the transform is applied to every patch.
        /// </summary>
        internal static Vortice.Direct2D1.GradientMeshPatch[] BuildTransformedPatches(int horizontalCount, int verticalCount, GradientMeshPointSnapshot[] snapshots, bool extendOutside, Vortice.RawRectF outputBounds, Matrix3x2 transform)
        {
            var inverseBounds = GradientMeshCoordinateHelper.GetInverseTransformedBounds(outputBounds, transform);
            var patches = extendOutside
                ? GradientMeshPatchBuilder.BuildExtended(horizontalCount, verticalCount, snapshots, inverseBounds.Left, inverseBounds.Top, inverseBounds.Right, inverseBounds.Bottom)
                : GradientMeshPatchBuilder.Build(horizontalCount, verticalCount, snapshots);
            for (var i = 0; i < patches.Length; i++)
            {
                patches[i] = GradientMeshPatchBuilder.Transform(patches[i], transform);
            }
            return patches;
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }

    internal static class GradientMeshCoordinateHelper
    {
        /// <summary>
        /// Normalized mode treats positions as percentages of the bounds size: bounds 400 wide turn
        /// X 25 into 100, and inverted bounds clamp to zero size. Other modes pass positions
        /// through unchanged.
        /// </summary>
        public static Vector2 ToLocal(Vector2 position, CoordinateMode coordinateMode, Vortice.RawRectF bounds)
        {
            var offsetScale = coordinateMode == CoordinateMode.Normalized
                ? new Vector2(MathF.Max(0, bounds.Right - bounds.Left) / 100, MathF.Max(0, bounds.Bottom - bounds.Top) / 100)
                : Vector2.One;
            return position * offsetScale;
        }

        /// <summary>
        /// With System.Numerics row vectors, matrix is applied first and the translation to the
        /// bounds center last; bounds (0, 0, 200, 100) move the origin to (100, 50).
        /// </summary>
        public static Matrix3x2 CreateTransform(Vortice.RawRectF bounds, Matrix3x2 matrix)
        {
            var center = new Vector2((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
            return matrix * Matrix3x2.CreateTranslation(center);
        }

        /// <summary>
        /// A transform that cannot be inverted, such as a zero scale, falls back to the
        /// untransformed output bounds, as do non-finite corner results.
        /// </summary>
        public static Vortice.RawRectF GetInverseTransformedBounds(Vortice.RawRectF outputBounds, Matrix3x2 transform)
        {
            if (!Matrix3x2.Invert(transform, out var inverse))
            {
                return outputBounds;
            }

            // All four corners are mapped because rotation or skew can move any of them to an
            // extreme; the result is their axis-aligned bounding box.
            var p1 = Vector2.Transform(new Vector2(outputBounds.Left, outputBounds.Top), inverse);
            var p2 = Vector2.Transform(new Vector2(outputBounds.Right, outputBounds.Top), inverse);
            var p3 = Vector2.Transform(new Vector2(outputBounds.Left, outputBounds.Bottom), inverse);
            var p4 = Vector2.Transform(new Vector2(outputBounds.Right, outputBounds.Bottom), inverse);
            if (!IsFinite(p1) || !IsFinite(p2) || !IsFinite(p3) || !IsFinite(p4))
            {
                return outputBounds;
            }

            return new Vortice.RawRectF(
                MathF.Min(MathF.Min(p1.X, p2.X), MathF.Min(p3.X, p4.X)),
                MathF.Min(MathF.Min(p1.Y, p2.Y), MathF.Min(p3.Y, p4.Y)),
                MathF.Max(MathF.Max(p1.X, p2.X), MathF.Max(p3.X, p4.X)),
                MathF.Max(MathF.Max(p1.Y, p2.Y), MathF.Max(p3.Y, p4.Y)));
        }

        /// <summary>
        /// Runs the same two steps as Update for a single point: local scaling, then the
        /// bounds-centered transform.
        /// </summary>
        public static Vector2 Transform(Vector2 position, CoordinateMode coordinateMode, Vortice.RawRectF bounds, Matrix3x2 matrix)
        {
            return Vector2.Transform(ToLocal(position, coordinateMode, bounds), CreateTransform(bounds, matrix));
        }

        private static bool IsFinite(Vector2 value)
        {
            return float.IsFinite(value.X) && float.IsFinite(value.Y);
        }
    }
}
