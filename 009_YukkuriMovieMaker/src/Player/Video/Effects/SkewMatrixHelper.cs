/*
 * Builds the skew matrix shared by the skew processors. It first resolves the centre point and
 * then converts the degree angles to radians for Matrix3x2.CreateSkew, which keeps that centre
 * fixed.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// The 2D transform shared by the skew processors: a shear by AngleX/AngleY degrees about a
    /// centre on the image's bounds (or a custom point).
    /// </summary>
    static class SkewMatrixHelper
    {
        public static Matrix3x2 Create(double angleX, double angleY, SkewCenterPoint centerPoint, double centerX, double centerY, ID2D1DeviceContext dc, ID2D1Image? input)
        {
            Vector2 center;
            // With no input there are no bounds to read, so the custom coordinates are used even
            // for the preset centre options.
            if (centerPoint == SkewCenterPoint.Custom || input is null)
            {
                center = new Vector2((float)centerX, (float)centerY);
            }
            else
            {
                // The centre is taken from the image's own local bounds, in its own coordinate
                // space.
                var b = dc.GetImageLocalBounds(input);
                var midX = (b.Left + b.Right) / 2;
                var midY = (b.Top + b.Bottom) / 2;
                // Any other value, including a plain centre setting, falls to the midpoint of the
                // bounds.
                center = centerPoint switch
                {
                    SkewCenterPoint.Top => new Vector2(midX, b.Top),
                    SkewCenterPoint.Bottom => new Vector2(midX, b.Bottom),
                    SkewCenterPoint.Left => new Vector2(b.Left, midY),
                    SkewCenterPoint.Right => new Vector2(b.Right, midY),
                    _ => new Vector2(midX, midY),
                };
            }
            // Degrees to radians: 45° becomes about 0.785 rad. Points on the chosen centre stay
            // where they are while the rest of the image shears around them.
            return Matrix3x2.CreateSkew((float)(angleX * Math.PI / 180), (float)(angleY * Math.PI / 180), center);
        }
    }
}
