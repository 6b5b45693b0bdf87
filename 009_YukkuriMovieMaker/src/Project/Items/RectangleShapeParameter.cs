/*
 * Rectangle shape on CommonShapeParameterBase whose geometry is built by RectangleGeometryFactory.
 * Both Exo builders are overridden only for rounded corners. When Round is animated or its first
 * active value is nonzero, they write rounded-rectangle sections and choose the track layout from
 * SizeMode: width and height, or size and aspect rate. Otherwise they return the base output. The
 * color comes from the brush when it is a solid color and falls back to white for any other brush.
 */
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Colors = System.Windows.Media.Colors;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Shape;

namespace YukkuriMovieMaker.Project.Items
{
    public class RectangleShapeParameter : CommonShapeParameterBase
    {
        /// <summary>
        /// The rectangle is registered under ShapeType.Quadrilateral in the base class.
        /// </summary>
        public RectangleShapeParameter(SharedDataStore sharedData) : base(ShapeType.Quadrilateral, sharedData)
        {
        }

        [Obsolete("JsonSerializer用")]
        public RectangleShapeParameter() : this(null!)
        {
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            return RectangleGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            var fps = desc.VideoInfo.FPS;
            // If Brush.Parameter is not a SolidColorBrushParameter, the cast yields null and white
            // is used; only R, G and B are written later.
            var color = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;
            // Corners count as rounded when Round has a nonzero animation type, or when its first
            // active value is nonzero. For example, a static Round of 0 falls through to the base
            // output, and a static Round of 5 takes this branch.
            if (Round.AnimationType != 0 || Round.ActiveValues.First().Value != 0)
            {
                // Any SizeMode except SizeAspect uses the width and height layout: width, height,
                // stroke thickness and round on track0 to track3.
                if (SizeMode != SizeMode.SizeAspect)
                {
                    return [
                    $"""
                    _name=テキスト
                    text={ExoHelper.GetExoHexString("角丸四角形")}
                    """,
                    $"""
                    _name=アニメーション効果
                    track0={Width.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={Height.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={Round.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形（幅高さ）@YMM4-2
                    param={$"""
                    local color=0x{color.R:X2}{color.G:X2}{color.B:X2}

                    """}
                    """];
                }
                else
                {
                    // The SizeAspect layout puts round on track0, size on track1, stroke thickness
                    // on track2 and aspect rate on track3. It also writes color without the local
                    // prefix and uses a section name without the -2 suffix, so its fields do not
                    // line up with the other branch.
                    return [
                    $"""
                    _name=テキスト
                    text={ExoHelper.GetExoHexString("角丸四角形")}
                    """,
                    $"""
                    _name=アニメーション効果
                    track0={Round.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={Size.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形@YMM4
                    param={$"""
                    color=0x{color.R:X2}{color.G:X2}{color.B:X2}

                    """}
                    """];
                }
            }
            // Square corners keep the output of CommonShapeParameterBase unchanged.
            return base.CreateShapeItemExoFilter(keyFrameIndex, desc);
        }

        /// <summary>
        /// Each rounded branch returns two sections: a settings section with no _disable line,
        /// followed by a drawing section. Only the drawing section is switched off when the mask is
        /// disabled, and it carries position, rotation, blur and the isInverted flag.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var color = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;
            var fps = desc.VideoInfo.FPS;
            // Uses the same rounded-corner test as the shape item output, so the shape and its
            // mask choose the same kind of output.
            if (Round.AnimationType != 0 || Round.ActiveValues.First().Value != 0)
            {
                if (SizeMode != SizeMode.SizeAspect)
                {
                    return [
                    $"""
                    _name=アニメーション効果
                    track0={Width.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={Height.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={Round.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形マスク（幅高さ）（設定）@YMM4-2
                    param={$"""
                    local color=0x{color.R:X2}{color.G:X2}{color.B:X2}

                    """}
                    """,
                    $"""
                    _name=アニメーション効果
                    _disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}
                    track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形マスク（幅高さ）（描画）@YMM4-2
                    param={$"""
                    local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}

                    """}
                    """,];
                }
                else
                {
                    // The aspect layout keeps the same track order as the shape item output in
                    // SizeAspect mode, and its drawing section shares the -2 suffix with the width
                    // and height branch.
                    return [
                    $"""
                    _name=アニメーション効果
                    track0={Round.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={Size.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形マスク（設定）@YMM4
                    param={$"""
                    color=0x{color.R:X2}{color.G:X2}{color.B:X2}

                    """}
                    """,
                    $"""
                    _name=アニメーション効果
                    _disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}
                    track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}
                    track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}
                    track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}
                    track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}
                    name=角丸四角形マスク（描画）@YMM4-2
                    param={$"""
                    local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}

                    """}
                    """,];
                }
            }
            // Square corners fall back to the base mask output.
            return base.CreateMaskExoFilter(keyFrameIndex, desc, shapeMaskParameters);
        }
    }
}
