/*
 * Maps each ShapeType value to the shape plugin class that renders it, as an extension method
 * called on the enum itself. The result is a Type rather than an instance, so the caller decides
 * how to create the plugin.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Shape;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Items
{
    public static class ShapeTypeEx
    {
        public static Type ToPluginType(this ShapeType shapeType)
        {
            // RoundedRectangle shares the quadrilateral plugin with Quadrilateral. Any value not
            // listed, such as an integer cast to the enum, also falls back to the quadrilateral
            // plugin instead of throwing.
            return shapeType switch
            {
                ShapeType.Background => typeof(BackgroundShapePlugin),
                ShapeType.Circle => typeof(CircleShapePlugin),
                ShapeType.Triangle => typeof(TriangleShapePlugin),
                ShapeType.Quadrilateral => typeof(QuadrilateralShapePlugin),
                ShapeType.Pentagon => typeof(PentagonShapePlugin),
                ShapeType.Hexagon => typeof(HexagonShapePlugin),
                ShapeType.Star => typeof(StarShapePlugin),
                ShapeType.RoundedRectangle => typeof(QuadrilateralShapePlugin),
                ShapeType.Fan => typeof(FanShapePlugin),
                ShapeType.Wedge => typeof(WedgeShapePlugin),
                ShapeType.Arrow => typeof(ArrowShapePlugin),
                ShapeType.Superformula => typeof(SuperformulaShapePlugin),
                ShapeType.ConcentrationLine => typeof(ConcentrationLineShapePlugin),
                ShapeType.Timer => typeof(TimerShapePlugin),
                _ => typeof(QuadrilateralShapePlugin),
            };
        }
    }
}
