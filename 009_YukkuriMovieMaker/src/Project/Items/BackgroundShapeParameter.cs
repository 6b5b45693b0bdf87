/*
 * Describes a shape that fills the screen. The geometry comes only from the screen size and
 * ignores frame, length and fps, so it cannot animate. Both exo methods write fixed size 100,
 * aspect 0 and type 0. Only the stroke thickness and the color vary in the shape block, and only
 * the mask settings vary in the mask block.
 */
using System;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using System.Windows.Media;
using System.Collections.Generic;
using System.Drawing;
using Size = System.Drawing.Size;

namespace YukkuriMovieMaker.Project.Items
{
    public class BackgroundShapeParameter : StrokeShapeParameterBase
    {
        public BackgroundShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Obsolete("JsonSerializer用")]
        public BackgroundShapeParameter() : this(null)
        {
        }

        /// <summary>
        /// Only screenSize reaches the factory; none of the animated values do.
        /// </summary>
        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, Size screenSize)
        {
            return BackgroundGeometryFactory.Create(devices.D2D, screenSize);
        }

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // A non-solid brush exports as white.
            var color = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? System.Windows.Media.Colors.White;
            var fps = desc.VideoInfo.FPS;

            // The color is six uppercase hex digits with no 0x prefix, for example 00FF00 for pure
            // green. The stroke thickness uses the format F0.
            return new string[]
            {
                $"_name=図形\r\n" +
                $"サイズ=100\r\n" +
                $"縦横比=0\r\n" +
                $"ライン幅={StrokeThickness.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"type=0\r\n" +
                $"color={color.R:X2}{color.G:X2}{color.B:X2}\r\n" +
                $"name=\r\n"
            };
        }

        /// <summary>
        /// The mask takes X and Y with F1, rotation with F2 and blur with F0. Inversion is written
        /// as 1 or 0 and _disable as 1 when the mask is off.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var fps = desc.VideoInfo.FPS;

            return new string[]
            {
                $"_name=マスク\r\n" +
                $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                $"X={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"Y={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"回転={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"サイズ=100\r\n" +
                $"縦横比=0\r\n" +
                $"ぼかし={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"マスクの反転={(shapeMaskParameters.IsInverted ? 1 : 0):F0}\r\n" +
                $"元のサイズに合わせる=0\r\n" +
                $"type=0\r\n" +
                $"name=\r\n" +
                $"mode=0\r\n"
            };
        }
    }
}
