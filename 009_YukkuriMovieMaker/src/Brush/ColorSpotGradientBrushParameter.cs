/*
 * Holds the settings of a color-spot gradient brush: a coordinate mode, an animated sharpness and
 * a list of colored spots. It hands itself to the brush source, which reads these settings each
 * frame. Whenever the mode or the spot list changes, each spot's own coordinate mode is
 * overwritten with the parameter's, so the two cannot drift apart. Per frame the source asks for
 * spot snapshots: each spot's animated X and Y is evaluated, converted to local coordinates
 * against the bounds, and only the first 64 spots are kept.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Numerics;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class ColorSpotGradientBrushParameter : ScalableDrawingBrushParameterBase
    {
        /// <summary>
        /// The sharpness range [1, 10] bounds the Animation below, and Update clamps the animated
        /// value into it again before using it as the falloff exponent.
        /// </summary>
        public const double MinimumSharpness = 1;

        public const double MaximumSharpness = 10;

        public const double DefaultSharpness = 2.4;

        private CoordinateMode coordinateMode = CoordinateMode.Relative;

        [Display(Name = "ColorSpotGradientBrushCoordinateModeName", Description = "ColorSpotGradientBrushCoordinateModeDesc", ResourceType = typeof(Texts), Order = 0)]
        [EnumComboBox]
        public CoordinateMode CoordinateMode
        {
            get => coordinateMode;
            set
            {
                // The spots are re-synced only when Set reports that the mode actually changed.
                if (Set(ref coordinateMode, value))
                {
                    SyncSpotCoordinateMode();
                }
            }
        }

        [Display(Name = "ColorSpotGradientBrushSharpnessName", Description = "ColorSpotGradientBrushSharpnessDesc", ResourceType = typeof(Texts), Order = 10)]
        [AnimationSlider("F1", "", 1, 4)]
        public Animation Sharpness { get; } = new(DefaultSharpness, MinimumSharpness, MaximumSharpness);

        [Display(Description = "ColorSpotGradientBrushSpotsDesc", ResourceType = typeof(Texts), Order = 1000)]
        [ColorSpotEditor]
        public ImmutableList<ColorSpot> Spots
        {
            get => spots;
            set
            {
                // A null list is stored as an empty one and null entries are dropped, so [a, null,
                // b] becomes [a, b] and later loops never meet a null spot.
                if (Set(ref spots, value is null ? ImmutableList.Create<ColorSpot>() : value.RemoveAll(spot => spot is null)))
                {
                    SyncSpotCoordinateMode();
                }
            }
        }

        /// <summary>
        /// Starts empty so the sync and snapshot methods can iterate before any list is assigned.
        /// </summary>
        private ImmutableList<ColorSpot> spots = ImmutableList.Create<ColorSpot>();

        /// <summary>
        /// Called from both setters, so spots in a newly assigned list take on the current mode.
        /// </summary>
        private void SyncSpotCoordinateMode()
        {
            foreach (var spot in spots)
            {
                spot.CoordinateMode = coordinateMode;
            }
        }

        public ColorSpotGradientBrushParameter()
        {
            // Assigning through the property rather than the field makes the four default spots
            // take on the current coordinate mode.
            Spots = ImmutableList.Create(
                new ColorSpot(Colors.Red, -30, -24) { IsSelected = true },
                new ColorSpot(Colors.Gold, 30, -28),
                new ColorSpot(Colors.RoyalBlue, 22, 30),
                new ColorSpot(Colors.Cyan, -26, 26));
        }

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new ColorSpotGradientBrushSource(devices, this);
        }

        /// <summary>
        /// Returns the raw animated position of every spot, without the local conversion or the
        /// spot cap applied by GetLocalSpotSnapshots.
        /// </summary>
        internal Vector2[] GetLogicalSpotPositions(long frame, long length, int fps)
        {
            return Spots.Select(spot => new Vector2(
                (float)spot.X.GetValue(frame, length, fps),
                (float)spot.Y.GetValue(frame, length, fps))).ToArray();
        }

        /// <summary>
        /// Spots past ColorSpotGradientMath.MaxSpotCount are skipped here, so they never reach the
        /// effect.
        /// </summary>
        internal ColorSpotSnapshot[] GetLocalSpotSnapshots(long frame, long length, int fps, Vortice.RawRectF bounds)
        {
            return Spots
                .Take(ColorSpotGradientMath.MaxSpotCount)
                .Select(spot => new ColorSpotSnapshot(
                    GradientMeshCoordinateHelper.ToLocal(new Vector2(
                        (float)spot.X.GetValue(frame, length, fps),
                        (float)spot.Y.GetValue(frame, length, fps)),
                        CoordinateMode,
                        bounds),
                    spot.Color))
                .ToArray();
        }

        /// <summary>
        /// Appends Sharpness and then each spot to the base class's animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return base.GetAnimatables().Concat(new IAnimatable[] { Sharpness }.Concat(Spots));
        }
    }
}
