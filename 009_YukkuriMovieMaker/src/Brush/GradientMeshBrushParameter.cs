/*
 * Holds the settings of a gradient mesh brush and turns them into per-frame geometry. The settings
 * are a row-by-row grid of colored control points, the mesh size, the coordinate mode and the edge
 * extension flag. GetLogicalPointSnapshots builds on GetLogicalPointPositions and adds handle
 * positions. Both scale offsets through GetPointOffsetScale, so offsets are percentages of the
 * mesh size. CreateBrush passes the parameter itself to GradientMeshBrushSource, which reads these
 * snapshots on each update.
 */
using System.Collections.Immutable;
using System.Numerics;
using System.Windows.Media;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class GradientMeshBrushParameter : ScalableDrawingBrushParameterBase
    {
        [Display(Name = nameof(Texts.GradientMeshBrushWidthName), Description = nameof(Texts.GradientMeshBrushWidthDesc), Order = 10, ResourceType = typeof(Texts))]
        [ConditionalUnitAnimationSlider("F1", nameof(CoordinateMode), 0, 1000)]
        public Animation Width { get; } = new Animation(100, 0, 100000);

        [Display(Name = nameof(Texts.GradientMeshBrushHeightName), Description = nameof(Texts.GradientMeshBrushHeightDesc), Order = 20, ResourceType = typeof(Texts))]
        [ConditionalUnitAnimationSlider("F1", nameof(CoordinateMode), 0, 1000)]
        public Animation Height { get; } = new Animation(100, 0, 100000);

        /// <summary>
        /// Together with verticalCount this must multiply to Points.Count, or no geometry is
        /// produced; the default 2 by 2 grid matches the four points created in the constructor.
        /// </summary>
        private int horizontalCount = 2;
        public int HorizontalCount
        {
            get => horizontalCount;
            set => Set(ref horizontalCount, value);
        }

        private int verticalCount = 2;
        public int VerticalCount
        {
            get => verticalCount;
            set => Set(ref verticalCount, value);
        }

        private CoordinateMode coordinateMode = CoordinateMode.Normalized;
        [Display(Name = nameof(Texts.GradientMeshBrushCoordinateModeName), Description = nameof(Texts.GradientMeshBrushCoordinateModeDesc), Order = 0, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public CoordinateMode CoordinateMode
        {
            get => coordinateMode;
            set => Set(ref coordinateMode, value);
        }

        private bool extendOutside = true;
        [Display(Name = nameof(Texts.GradientMeshBrushExtendOutsideName), Description = nameof(Texts.GradientMeshBrushExtendOutsideDesc), Order = 600, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool ExtendOutside
        {
            get => extendOutside;
            set => Set(ref extendOutside, value);
        }

        private ImmutableList<GradientMeshPoint> points = ImmutableList<GradientMeshPoint>.Empty;
        [Display(Name = null, Description = nameof(Texts.GradientMeshBrushPointsDesc), Order = 1000, ResourceType = typeof(Texts))]
        [ItemEditor.PropertyEditors.GradientMeshEditor]
        public ImmutableList<GradientMeshPoint> Points
        {
            get => points;
            set => Set(ref points, value);
        }

        /// <summary>
        /// Seeds a 2 by 2 mesh with four colors so the point count fits the default grid; the first
        /// point starts selected.
        /// </summary>
        public GradientMeshBrushParameter()
        {
            Points = ImmutableList.Create<GradientMeshPoint>(
            [
                new(Colors.Red) { IsSelected = true },
                new(Colors.Gold),
                new(Colors.RoyalBlue),
                new(Colors.Cyan),
            ]);
        }

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new GradientMeshBrushSource(devices, this);
        }

        /// <summary>
        /// Lays points out row-major: index % HorizontalCount is the column and index /
        /// HorizontalCount the row, spread evenly from -size/2 to +size/2 and then shifted by each
        /// point's animated offset. Example: width 100, HorizontalCount 3, index 4 gives column 1,
        /// base x = -50 + 100 * 1 / 2 = 0, and an X offset of 10 adds 10 * (100 / 100) = 10.
        /// </summary>
        internal Vector2[] GetLogicalPointPositions(long frame, long length, int fps)
        {
            // HorizontalCount - 1 and VerticalCount - 1 are divisors below, so counts under 2 are
            // rejected, as is a point count that does not fill the grid exactly; the long cast
            // keeps the product from overflowing int. An empty array means no mesh.
            if (HorizontalCount < 2 || VerticalCount < 2 || Points.Count != (long)HorizontalCount * VerticalCount)
            {
                return [];
            }

            var width = Width.GetValue(frame, length, fps);
            var height = Height.GetValue(frame, length, fps);
            var offsetScale = GetPointOffsetScale(width, height);
            return Points.Select((point, index) => new Vector2(
                (float)(-width / 2 + width * (index % HorizontalCount) / (HorizontalCount - 1) + point.X.GetValue(frame, length, fps) * offsetScale.X),
                (float)(-height / 2 + height * (index / HorizontalCount) / (VerticalCount - 1) + point.Y.GetValue(frame, length, fps) * offsetScale.Y)))
                .ToArray();
        }

        /// <summary>
        /// Pairs each position with its color and custom handles; a handle is only looked up on
        /// sides that have a neighbour in the grid, so points on the edge get null on their outer
        /// sides.
        /// </summary>
        internal GradientMeshPointSnapshot[] GetLogicalPointSnapshots(long frame, long length, int fps)
        {
            if (HorizontalCount < 2 || VerticalCount < 2 || Points.Count != (long)HorizontalCount * VerticalCount)
            {
                return [];
            }

            var positions = GetLogicalPointPositions(frame, length, fps);
            if (positions.Length == 0)
            {
                return [];
            }

            // Uses the same width/100 and height/100 scale as the positions, so handle offsets are
            // in the same percentage unit as point offsets.
            var offsetScale = GetPointOffsetScale(frame, length, fps);
            return Points.Select((point, index) =>
            {
                var position = positions[index];
                var x = index % HorizontalCount;
                var y = index / HorizontalCount;
                return new GradientMeshPointSnapshot(position, point.Color)
                {
                    LeftHandle = x > 0 ? GetHandlePosition(point, GradientMeshHandleDirection.Left, position, offsetScale, frame, length, fps) : null,
                    RightHandle = x < HorizontalCount - 1 ? GetHandlePosition(point, GradientMeshHandleDirection.Right, position, offsetScale, frame, length, fps) : null,
                    UpHandle = y > 0 ? GetHandlePosition(point, GradientMeshHandleDirection.Up, position, offsetScale, frame, length, fps) : null,
                    DownHandle = y < VerticalCount - 1 ? GetHandlePosition(point, GradientMeshHandleDirection.Down, position, offsetScale, frame, length, fps) : null,
                };
            }).ToArray();
        }

        /// <summary>
        /// Returns null when the handle in that direction is not custom; otherwise the handle's
        /// animated offset, scaled like point offsets, is added to the point's position, so handles
        /// are relative to their point.
        /// </summary>
        private static Vector2? GetHandlePosition(GradientMeshPoint point, GradientMeshHandleDirection direction, Vector2 position, Vector2 offsetScale, long frame, long length, int fps)
        {
            if (!point.IsHandleCustom(direction))
            {
                return null;
            }

            var (x, y) = point.GetHandleAnimations(direction);
            return position + new Vector2((float)x.GetValue(frame, length, fps) * offsetScale.X, (float)y.GetValue(frame, length, fps) * offsetScale.Y);
        }

        internal Vector2 GetPointOffsetScale(long frame, long length, int fps)
        {
            return GetPointOffsetScale(Width.GetValue(frame, length, fps), Height.GetValue(frame, length, fps));
        }

        /// <summary>
        /// Offsets are percentages of the mesh size: width 200 gives an X scale of 2, so an offset
        /// of 10 moves 20 units.
        /// </summary>
        internal Vector2 GetPointOffsetScale(double width, double height)
        {
            return new Vector2((float)(width / 100), (float)(height / 100));
        }

        /// <summary>
        /// Adds the size animations and every point to the base class animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return base.GetAnimatables().Concat(
            [
                Width,
                Height,
                ..Points,
            ]);
        }
    }
}
