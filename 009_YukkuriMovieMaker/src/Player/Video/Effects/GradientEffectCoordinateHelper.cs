using Vortice;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal static class GradientEffectCoordinateHelper
{
    /// <summary>
    /// In Original mode the values pass through unchanged; otherwise x and y become percentages of
    /// the bounds measured from the centre and size a percentage of a reference length.
    /// </summary>
    public static (double X, double Y, double Size) CalculateCoordinates(
        CoordinateMode coordinateMode,
        GradientType gradientType,
        double x,
        double y,
        double size,
        double rotation,
        RawRectF bounds)
    {
        if (coordinateMode == CoordinateMode.Original)
            return (x, y, size);

        var width = Math.Max(0.0f, bounds.Right - bounds.Left);
        var height = Math.Max(0.0f, bounds.Bottom - bounds.Top);
        var radians = rotation / 180.0 * Math.PI;
        // Round uses the diagonal; the default case uses the extent of the bounds along the
        // rotated axis, so at 0 degrees it is the height and at 90 degrees the width.
        // The value 2 (square) has no member in GradientType; a stored 2 still takes the square size.
        var referenceSize = gradientType switch
        {
            GradientType.Round => Math.Sqrt(width * width + height * height),
            (GradientType)2 => SquareGradientHelper.CalculateReferenceSize(width, height, rotation),
            _ => width * Math.Abs(Math.Sin(radians)) + height * Math.Abs(Math.Cos(radians))
        };
        var centerX = (bounds.Left + bounds.Right) / 2.0f;
        var centerY = (bounds.Top + bounds.Bottom) / 2.0f;

        return (centerX + width * x / 100.0, centerY + height * y / 100.0, referenceSize * size / 100.0);
    }
}
