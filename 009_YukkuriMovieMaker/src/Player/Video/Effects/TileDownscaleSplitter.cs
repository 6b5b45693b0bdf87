/*
 * Decides whether a strong downscale of one tile with anisotropic or high-quality cubic
 * interpolation should first shrink the tile to about twice its target size and then scale the
 * rest of the way. TrySplit returns the pre-scale transform and its inverse, the shrunk tile
 * rectangle, a source border one tile size wider on each side, and the interpolation mode for the
 * remaining scale. Each false return carries a no-split result, which keeps the input
 * interpolation mode unless a small scale switches it to Linear.
 */
using System;
using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal static class TileDownscaleSplitter
    {
        private const double MinimumPostScale = 0.2;
        private const double NoSplitScale = 0.5;

        public static bool TrySplit(
            Vector4 tileRectangle,
            double scale,
            AffineTransform2DInterpolationMode interpolationMode,
            out TileDownscaleSplit result)
        {
            result = TileDownscaleSplit.None(tileRectangle, interpolationMode);
            if (!IsDivergent(interpolationMode))
            {
                return false;
            }

            // Scales of 0.5 and above, and NaN, are left unsplit.
            if (scale >= NoSplitScale || double.IsNaN(scale))
            {
                return false;
            }

            var tileWidth = tileRectangle.Z - tileRectangle.X;
            var tileHeight = tileRectangle.W - tileRectangle.Y;
            if (tileWidth <= 0f || tileHeight <= 0f || !float.IsFinite(tileWidth) || !float.IsFinite(tileHeight))
            {
                return false;
            }

            // The shrunk tile is twice the scaled size, rounded, and at least 1 pixel.
            var borderedWidth = Math.Max(1, (int)Math.Round(tileWidth * scale * 2));
            var borderedHeight = Math.Max(1, (int)Math.Round(tileHeight * scale * 2));
            // When rounding leaves the shrunk tile no smaller than the original in both
            // directions, splitting gains nothing; a 1×1 tile at scale 0.3 rounds to 1×1. The post
            // mode is still chosen from scale.
            if (borderedWidth >= tileWidth && borderedHeight >= tileHeight)
            {
                result = TileDownscaleSplit.None(tileRectangle, GetPostInterpolationMode(scale, interpolationMode));
                return false;
            }

            // Example: a 1000×500 tile at scale 0.1 shrinks to 200×100, so both pre-scales are
            // 0.2.
            var preHorizontalScale = borderedWidth / tileWidth;
            var preVerticalScale = borderedHeight / tileHeight;
            var preTransform = Matrix3x2.CreateTranslation(-tileRectangle.X, -tileRectangle.Y) *
                Matrix3x2.CreateScale(preHorizontalScale, preVerticalScale);
            // Undoes preTransform: scale back up first, then move back to the tile origin.
            var preTransformInverse = Matrix3x2.CreateScale(1f / preHorizontalScale, 1f / preVerticalScale) *
                Matrix3x2.CreateTranslation(tileRectangle.X, tileRectangle.Y);
            // The tile widened by its own width and height on each side: the 1000×500 tile at
            // (100, 50) gives (−900, −450, 2100, 1050).
            var sourceBorderRectangle = new Vector4(
                tileRectangle.X - tileWidth,
                tileRectangle.Y - tileHeight,
                tileRectangle.Z + tileWidth,
                tileRectangle.W + tileHeight);
            // The scale still left after the pre-scale, divided by the larger axis pre-scale: 0.1
            // / 0.2 = 0.5 in the example.
            var postScale = scale / Math.Max(preHorizontalScale, preVerticalScale);

            result = new TileDownscaleSplit(
                true,
                preTransform,
                preTransformInverse,
                new Vector4(0f, 0f, borderedWidth, borderedHeight),
                sourceBorderRectangle,
                GetPostInterpolationMode(postScale, interpolationMode));
            return true;
        }

        /// <summary>
        /// Post scales below 0.2 switch to Linear; all other scales keep the caller's mode.
        /// </summary>
        private static Vortice.Direct2D1.AffineTransform2DInterpolationMode GetPostInterpolationMode(
            double postScale,
            Vortice.Direct2D1.AffineTransform2DInterpolationMode interpolationMode)
        {
            return postScale < MinimumPostScale
                ? Vortice.Direct2D1.AffineTransform2DInterpolationMode.Linear
                : interpolationMode;
        }

        public static bool IsDivergent(AffineTransform2DInterpolationMode interpolationMode)
        {
            return interpolationMode is
                AffineTransform2DInterpolationMode.Anisotropic or
                AffineTransform2DInterpolationMode.HighQualityCubic;
        }
    }

    internal readonly record struct TileDownscaleSplit(
        bool IsSplit,
        Matrix3x2 PreTransform,
        Matrix3x2 PreTransformInverse,
        Vector4 TileRectangle,
        Vector4 SourceBorderRectangle,
        AffineTransform2DInterpolationMode PostInterpolationMode)
    {
        /// <summary>
        /// The no-split result: identity transforms, and both rectangles equal to the tile.
        /// </summary>
        public static TileDownscaleSplit None(Vector4 tileRectangle, AffineTransform2DInterpolationMode postInterpolationMode)
        {
            return new TileDownscaleSplit(
                false,
                Matrix3x2.Identity,
                Matrix3x2.Identity,
                tileRectangle,
                tileRectangle,
                postInterpolationMode);
        }
    }
}
