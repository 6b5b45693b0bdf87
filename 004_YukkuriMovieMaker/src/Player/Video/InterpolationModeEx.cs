/*
 * Converts Direct2D interpolation modes to the modes of the 3D, affine 2D and perspective
 * transform effects, mostly by casting the underlying enum value.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video
{
    public static class InterpolationModeEx
    {
        /// <summary>
        /// HighQualityCubic maps explicitly to Cubic; every other mode keeps its numeric value.
        /// </summary>
        public static Transform3DInterpolationMode ToTransform3D(this InterpolationMode mode) => mode switch
        {
            InterpolationMode.HighQualityCubic => Transform3DInterpolationMode.Cubic,
            _ => (Transform3DInterpolationMode)mode,
        };

        /// <summary>
        /// No special case here: HighQualityCubic is cast by value too.
        /// </summary>
        public static AffineTransform2DInterpolationMode ToTransform2D(this InterpolationMode mode) => (AffineTransform2DInterpolationMode)mode;

        public static PerspectiveTransform3DInteroplationMode ToPerspectiveTransform3D(this InterpolationMode mode) => mode switch
        {
            InterpolationMode.HighQualityCubic => PerspectiveTransform3DInteroplationMode.Cubic,
            _ => (PerspectiveTransform3DInteroplationMode)mode,
        };
    }
}
