/*
 * Draws the foreground of DirectWrite text onto a Direct2D device context: glyph runs, including
 * color-font layers, and strikethrough and underline bars. Each drawing step sets the context
 * transform to styleMatrix followed by a translation to the baseline origin. It then draws at a
 * zero origin, so the style (for example a rotation) pivots around the baseline point. Afterwards
 * the transform is reset to identity. For brushes, a COM drawing effect is queried for a solid
 * color brush and released after use; without one, ForegroundColor is used.
 */
using System.Linq;
using System.Numerics;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using static Vortice.Direct2D1.D2D1;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// Renderer that adds actual Direct2D drawing on top of the base class's glyph run and
    /// decoration callbacks.
    /// </summary>
    class CustomTextForegroundRenderer : CustomTextRendererBase
    {
        public CustomTextForegroundRenderer(IGraphicsDevicesAndContext devices) : base(devices)
        {
        }

        /// <summary>
        /// Fallback color for monochrome runs, SVG default fill, layers with palette index 0xffff,
        /// and runs or bars that have no drawing effect.
        /// </summary>
        public Color4 ForegroundColor { get; set; }

        protected override void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect)
        {
            // The base implementation runs before any drawing here.
            base.DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, ref styleMatrix, drawingEffect);

            MeasuringMode m = default;
            // Splits the run into color layers for every listed image format; a successful result
            // yields an enumerator of per-layer runs positioned relative to the given baseline
            // origin.
            var result = factory.TranslateColorGlyphRun(
                new Vector2(baselineOriginX, baselineOriginY),
                glyphRun,
                null,
                GlyphImageFormats.Truetype | GlyphImageFormats.Cff | GlyphImageFormats.Colr | GlyphImageFormats.Svg
                    | GlyphImageFormats.Png | GlyphImageFormats.Jpeg | GlyphImageFormats.Tiff | GlyphImageFormats.PremultipliedB8G8R8A8,
                m,
                styleMatrix,
                0,
                out var colorLayers);

            if (result.Success)
            {
                // The enumerator is handed to the shared disposer rather than disposed in this
                // method.
                disposer.Collect(colorLayers);

                while (colorLayers.MoveNext())
                {
                    var colorRun = colorLayers.CurrentRun;
                    var posOnLine = new System.Drawing.PointF(colorRun.BaselineOriginX, colorRun.BaselineOriginY);

                    // Row-vector order applies styleMatrix first and the translation second, so a
                    // layer at (30, 50) is styled around its own origin and then moved to (30,
                    // 50).
                    devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(posOnLine.X, posOnLine.Y);

                    // Only bitmap formats are kept in this mask, so bitmap data takes priority
                    // over SVG; TrueType, CFF and COLR layers fall through to the solid-brush
                    // branch.
                    var colorformat = colorRun.GlyphImageFormat & (GlyphImageFormats.Png | GlyphImageFormats.Jpeg | GlyphImageFormats.Tiff | GlyphImageFormats.PremultipliedB8G8R8A8);
                    if (colorformat != GlyphImageFormats.None)
                    {
                        devices.DeviceContext.DrawColorBitmapGlyphRun(
                            glyphImageFormat: colorformat,
                            baselineOrigin: default,
                            glyphRun: colorRun.GlyphRun,
                            measuringMode: m,
                            bitmapSnapOption: ColorBitmapGlyphSnapOption.Default);
                    }
                    else if (colorRun.GlyphImageFormat.HasFlag(GlyphImageFormats.Svg))
                    {
                        devices.DeviceContext.DrawSvgGlyphRun(
                            baselineOrigin: default,
                            glyphRun: colorRun.GlyphRun,
                            defaultFillBrush: GetSolidColorBrush(ForegroundColor),
                            svgGlyphStyle: null,
                            colorPaletteIndex: 0,
                            measuringMode: m);
                    }
                    else
                    {
                        // A palette index of 0xffff makes the layer take ForegroundColor instead
                        // of its own run color.
                        var color = colorRun.PaletteIndex == 0xffff ? ForegroundColor : colorRun.RunColor;
                        var brush = GetSolidColorBrush(color);
                        devices.DeviceContext.DrawGlyphRun(
                            baselineOrigin: default,
                            glyphRun: colorRun.GlyphRun,
                            foregroundBrush: brush,
                            measuringMode: m);
                    }
                }
            }
            else
            {
                // Without color layers the whole run is drawn with one brush; a brush obtained by
                // QueryInterface holds its own COM reference and is disposed below, while brushes
                // from GetSolidColorBrush are not.
                bool isBrushDisposeRequired = false;
                ID2D1SolidColorBrush solidColorBrush;
                if (drawingEffect is SharpGen.Runtime.ComObject cob)
                {
                    solidColorBrush = cob.QueryInterface<ID2D1SolidColorBrush>();
                    isBrushDisposeRequired = true;
                }
                else
                {
                    solidColorBrush = GetSolidColorBrush(ForegroundColor);
                }
                devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY);
                devices.DeviceContext.DrawGlyphRun(new Vector2(0, 0), glyphRun, solidColorBrush, m);
                if (isBrushDisposeRequired)
                {
                    solidColorBrush?.Dispose();
                }
            }

            // Restores the whole run's transform, since the color-layer loop may have left a
            // per-layer translation.
            devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY);
            
            if (IsDevided == false && glyphRun.Offsets is not null && glyphRun.Advances is not null)
            {
                // Width is the sum of advances, negated when BidiLevel is 1; for example, advances
                // 10 and 12 give 22, or -22 for that level. The rectangle starts at the largest
                // advance offset and has zero height, filled with a fully transparent brush.
                var glyphOffsetAdvanceOffset = glyphRun.Offsets.Select(x => x.AdvanceOffset);
                var textDirection = glyphRun.BidiLevel == 1 ? -1 : 1; 
                var startOfOutput = glyphOffsetAdvanceOffset.Max();
                var width = glyphRun.Advances.Sum() * textDirection;
                devices.DeviceContext.FillRectangle(new((float)startOfOutput, 0, (float)(startOfOutput + width), 0), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
            }
            else if (IsDevided == true)
            {
                // 文字が分割されている場合、ここに到達する
                devices.DeviceContext.FillRectangle(new(0, 0, 0, 0), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
            }
            
            // Resetting to identity keeps this run's style and position from leaking into later
            // drawing on the shared context.
            devices.DeviceContext.Transform = Matrix3x2.Identity;


        }

        /// <summary>
        /// Bar drawing uses the same brush selection and transform pattern as the glyph fallback
        /// path.
        /// </summary>
        protected override void DrawStrikethroughLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect, int textPosition = 0)
        {
            bool isBrushDisposeRequired = false;
            ID2D1SolidColorBrush solidColorBrush;
            if (drawingEffect is SharpGen.Runtime.ComObject cob)
            {
                solidColorBrush = cob.QueryInterface<ID2D1SolidColorBrush>();
                isBrushDisposeRequired = true;
            }
            else
            {
                solidColorBrush = GetSolidColorBrush(ForegroundColor);
            }

            // 回転にも対応するため、styleMatrixをベースに設定
            devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baseX, baseY);

            // The rectangle lies in styled local space; localX 0, localY 5, width 40 and thickness
            // 2 give a bar from (0, 5) to (40, 7).
            devices.DeviceContext.FillRectangle(
                new(localX, localY, localX + width, localY + thickness),
                solidColorBrush);

            devices.DeviceContext.Transform = Matrix3x2.Identity;

            // The brush is released only after the transform reset, once drawing is finished.
            if (isBrushDisposeRequired)
            {
                solidColorBrush?.Dispose();
            }
        }

        /// <summary>
        /// Identical to the strikethrough path except for the callback it overrides; a change to
        /// one usually needs the same change in the other.
        /// </summary>
        protected override void DrawUnderlineLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect, int textPosition = 0)
        {
            bool isBrushDisposeRequired = false;
            ID2D1SolidColorBrush solidColorBrush;
            if (drawingEffect is SharpGen.Runtime.ComObject cob)
            {
                solidColorBrush = cob.QueryInterface<ID2D1SolidColorBrush>();
                isBrushDisposeRequired = true;
            }
            else
            {
                solidColorBrush = GetSolidColorBrush(ForegroundColor);
            }

            // 回転にも対応するため、styleMatrixをベースに設定
            devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baseX, baseY);

            // The bar runs from (localX, localY) to (localX + width, localY + thickness), so a
            // negative width extends it to the left of localX.
            devices.DeviceContext.FillRectangle(
                new(localX, localY, localX + width, localY + thickness),
                solidColorBrush);

            devices.DeviceContext.Transform = Matrix3x2.Identity;

            if (isBrushDisposeRequired)
            {
                solidColorBrush?.Dispose();
            }
        }
    }
}
