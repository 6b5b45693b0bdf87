/*
 * Three realization modes; None is 0, the default.
 */
namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal enum GeometryRealizationMode
    {
        None,
        FilledGeometry,
        WidenedIntersection,
    }
}
