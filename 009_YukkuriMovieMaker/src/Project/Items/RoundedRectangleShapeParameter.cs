/*
 * Rounded rectangle shape that reuses everything from the rectangle parameter except its mask exo
 * text. That text is two effects, a setup effect and a draw effect, and it is built eagerly as a
 * collection rather than by an iterator. Which setup effect is used depends on SizeMode.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Colors = System.Windows.Media.Colors;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    class RoundedRectangleShapeParameter : RectangleShapeParameter
    {
        public RoundedRectangleShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        /// <summary>
        /// Parameterless constructor used for JSON; it passes a null store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public RoundedRectangleShapeParameter() : this(null!)
        {
        }

        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            // A solid brush gives its RGB as six hex digits, and any other brush gives white.
            var color = (Brush.Parameter as Plugin.Brush.SolidColorBrushParameter)?.Color ?? Colors.White;
            int fps = desc.VideoInfo.FPS;
            // Width-and-height mode puts width, height, stroke and Round into a single setup
            // effect. The color is written as a "local" assignment, and the draw effect carries
            // the mask switches.
            if (SizeMode != SizeMode.SizeAspect)
            {
                return [
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={Round.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=角丸四角形マスク（幅高さ）（設定）@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",


                    $"_name=アニメーション効果\r\n" +
                    $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=角丸四角形マスク（幅高さ）（描画）@YMM4-2\r\n" +
                    $"param=" +
                    $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n",
                    ];
            }

            // Size-and-aspect mode fits Round, size, stroke and AspectRate onto the four tracks of
            // one setup effect, so no second setup effect is needed. The draw effect is the same
            // as in the other branch apart from its script name.
            return [
                $"_name=アニメーション効果\r\n" +
                $"track0={Round.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=角丸四角形マスク（設定）@YMM4\r\n" +
                $"param=" +
                $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",

                $"_name=アニメーション効果\r\n" +
                $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=角丸四角形マスク（描画）@YMM4-2\r\n" +
                $"param=" +
                $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n",
                ];
        }
    }
}
