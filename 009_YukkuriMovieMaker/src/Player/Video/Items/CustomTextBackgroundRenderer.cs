/*
 * Paints the decoration behind a text glyph run in StyleColor, either as an outline stroke for the
 * four border styles or as an offset fill for the two shadow styles. Each run's font outline
 * becomes a Direct2D path geometry, which is then stroked through DrawBorder or filled directly.
 * Opacity is overwritten on every run by the chosen style.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using Style = YukkuriMovieMaker.Project.Items.Style;

namespace YukkuriMovieMaker.Player.Video.Items
{
    internal class CustomTextBackgroundRenderer : CustomTextRendererBase
    {
        public CustomTextBackgroundRenderer(IGraphicsDevicesAndContext devices) : base(devices)
        {
        }
        public Color4 StyleColor { get; set; }
        public Style Style { get; set; }

        public float Opacity
        {
            get; set;
        }

        protected override void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, ref System.Numerics.Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect)
        {
            base.DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, ref styleMatrix, drawingEffect);
            // With no decoration, only a fully transparent 1×1 rectangle is drawn and no geometry
            // is built.
            if (Style == Style.None)
            {
                devices.DeviceContext.FillRectangle(new(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
                return;
            }
            // Both the geometry and the sink are disposed when the method returns, so the outline
            // lives only for this run.
            using var path = devices.D2D.Factory.CreatePathGeometry();
            using var sink = path.Open();

            // fontFace から GlyphRun 全体のアウトラインを取得
            glyphRun.FontFace.GetGlyphRunOutline(
                glyphRun.FontEmSize,
                glyphRun.Indices!,
                glyphRun.Advances,
                glyphRun.Offsets,
                glyphRun.IsSideways,
                glyphRun.BidiLevel % 2 > 0,
                sink);
            sink.Close();
            // Any style not listed here still builds the outline but draws nothing.
            switch (Style)
            {
                case Style.Border:
                case Style.Wide:
                case Style.SharpBorder:
                case Style.VFlatWide:
                    Opacity = 1;
                    // Wide and VFlatWide stroke at one seventh of the em size, Border and
                    // SharpBorder at one fourteenth; at 28 px that is 4 px or 2 px.
                    DrawBorder(path, styleMatrix * System.Numerics.Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY), glyphRun.FontEmSize / (Style == Style.Wide || Style == Style.VFlatWide ? 7 : 14));
                    break;
                case Style.Shadow:
                case Style.SoftShadow:
                    // Shadow keeps StyleColor's alpha and SoftShadow halves it. The fill is
                    // shifted right and down by one twenty-fourth of the em size, so a 48 px font
                    // casts a 2 px offset.
                    Opacity = Style == Style.Shadow ? 1 : 0.5f;
                    devices.DeviceContext.Transform = styleMatrix * System.Numerics.Matrix3x2.CreateTranslation(baselineOriginX + glyphRun.FontEmSize / 24, baselineOriginY + glyphRun.FontEmSize / 24);
                    devices.DeviceContext.FillGeometry(path, GetSolidColorBrush(new(StyleColor.R, StyleColor.G, StyleColor.B, StyleColor.A * Opacity)), null);
                    // The transform goes back to identity so that later drawing on the shared
                    // context is not shifted.
                    devices.DeviceContext.Transform = System.Numerics.Matrix3x2.Identity;
                    break;
            }
        }

        /// <summary>
        /// The geometry itself is transformed instead of the device context, so the stroke width is
        /// not scaled by styleMatrix.
        /// </summary>
        private void DrawBorder(ID2D1PathGeometry path, System.Numerics.Matrix3x2 styleMatrix, float borderWidth)
        {
            Vortice.Direct2D1.LineJoin lineJoin;
            // MiterOrBevel keeps corners sharp. With MiterLimit 2, a corner whose miter would be
            // longer than the stroke width is bevelled instead.
            switch (Style)
            {
                case Style.Border:
                case Style.Wide:
                    lineJoin = Vortice.Direct2D1.LineJoin.Round;
                    break;
                case Style.SharpBorder:
                case Style.VFlatWide:
                    lineJoin = Vortice.Direct2D1.LineJoin.MiterOrBevel;
                    break;
                // DrawGlyphRun passes only the four styles handled above, so this branch is hit
                // only if the two lists stop matching.
                default:
                    throw new System.NotImplementedException(string.Format(Texts.XXXIsNotImplementedExceptionMessage, Style));
            }
            using var transformedPath = devices.D2D.Factory.CreateTransformedGeometry(path, styleMatrix);
            using var pathStrokeStyle = devices.D2D.Factory.CreateStrokeStyle(new StrokeStyleProperties() { LineJoin = lineJoin, MiterLimit = 2 });
            devices.DeviceContext.DrawGeometry(transformedPath, GetSolidColorBrush(StyleColor), borderWidth, pathStrokeStyle);
        }
    }
}
