/*
 * Draws the decoration layer behind text, either a stroked border or an offset filled shadow, for
 * glyph runs, underlines and strikethroughs. Style and color are resolved per text position from
 * decoration overrides, falling back to the Style and StyleColor properties. DrawGlyphRun first
 * hands the run to the base renderer. It then draws the whole run at once or, when positions
 * disagree, splits it into consecutive sub-runs and draws each one. Glyph runs become outline
 * geometry and lines become rectangles, and both end in DrawBorder or a shadow fill, which rewrite
 * Opacity.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using Color = Vortice.Mathematics.Color;
using Style = YukkuriMovieMaker.Project.Items.Style;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    internal class CustomTextBackgroundRenderer : CustomTextRendererBase
    {
        public CustomTextBackgroundRenderer(IGraphicsDevicesAndContext devices) : base(devices)
        {
        }

        public Color4 StyleColor { get; set; }
        public Style Style { get; set; }
        /// <summary>
        /// Overwritten with 1 or 0.5 whenever a border or shadow is drawn, so a value set from
        /// outside does not survive the next draw call.
        /// </summary>
        public float Opacity { get; set; }

        protected override void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect)
        {
            // The slice offset is copied to a local so the lambda keeps the value current at
            // entry; pos turns a run-relative glyph index into the text position used for
            // decoration lookups.
            var sliceOffset = currentGlyphSliceOffset;
            Func<int, int> pos = glyphIndex => GetGlyphCleanPosition(sliceOffset + glyphIndex);

            base.DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, ref styleMatrix, drawingEffect);

            var glyphCount = glyphRun.Indices.Length;
            // Splitting happens only for runs of two or more glyphs where some glyph differs from
            // the first in decoration color or effective style; single-glyph and uniform runs take
            // the path below.
            if (glyphCount > 1 && HasVaryingDecorationOverrides(pos, glyphCount))
            {
                // glyphRun is edited in place for each sub-run, so the original arrays are kept
                // and put back after the loop, leaving the caller's run as it came in.
                var originalIndices = glyphRun.Indices;
                var originalAdvances = glyphRun.Advances;
                var originalOffsets = glyphRun.Offsets;
                // BidiLevel % 2 > 0 で1,-1, if rtl advances gets negative numbers.
                var advanceScale = glyphRun.BidiLevel % 2 > 0 ? -1 : 1;

                // Each pass grows runEnd while the next glyph keeps the same color and style, then
                // moves runStart past it; styles Border, Border, Shadow on three glyphs give
                // sub-runs 0..2 and 2..3.
                for (var runStart = 0; runStart < glyphCount;)
                {
                    var sliceDecoration = GetDecorationColor(pos(runStart));
                    var sliceStyle = GetEffectiveStyle(pos(runStart));
                    var runEnd = runStart + 1;
                    while (runEnd < glyphCount && Equals(GetDecorationColor(pos(runEnd)), sliceDecoration) && GetEffectiveStyle(pos(runEnd)) == sliceStyle)
                    {
                        runEnd++;
                    }
                    // The range operators copy the slices into new arrays, so the outline is built
                    // only from this sub-run's glyphs.
                    glyphRun.Indices = originalIndices[runStart..runEnd];
                    glyphRun.Advances = originalAdvances[runStart..runEnd];
                    glyphRun.Offsets = originalOffsets[runStart..runEnd];
                    // オフセットはサブラン先頭グリフの基点からの advance 和（+-も反映）
                    var advanceOffset = originalAdvances[..runStart].Sum() * advanceScale;
                    // 背景 Style.None はラン全体ではなくグリフ単位で決まる。
                    if (sliceStyle != Style.Normal)
                    {
                        // A position without a decoration color falls back to StyleColor.
                        var color = sliceDecoration ?? StyleColor;
                        // advanceOffset puts the sub-run where its first glyph sat in the full
                        // run: with advances 10 and 12 before it the shift is 22, or -22 when the
                        // bidi level is odd.
                        DrawGlyphRunOutline(baselineOriginX, baselineOriginY, advanceOffset, glyphRun, ref styleMatrix, color, sliceStyle);
                    }
                    runStart = runEnd;
                }
                glyphRun.Indices = originalIndices;
                glyphRun.Advances = originalAdvances;
                glyphRun.Offsets = originalOffsets;
                return;
            }

            // In the uniform case every glyph shares the first glyph's style and color, so
            // position 0 decides for the whole run.
            var runStyle = GetEffectiveStyle(pos(0));
            if (runStyle == Style.Normal)
            {
                // For Normal style only a 1x1 rectangle with a fully transparent brush is filled
                // under the run transform, and the transform is then reset to identity.
                devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY);
                devices.DeviceContext.FillRectangle(new(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
                devices.DeviceContext.Transform = Matrix3x2.Identity;
                return;
            }
            var runColor = GetDecorationColor(pos(0)) ?? StyleColor;
            DrawGlyphRunOutline(baselineOriginX, baselineOriginY, 0, glyphRun, ref styleMatrix, runColor, runStyle);
        }

        /// <summary>
        /// A style override stored for the text position wins; without one the renderer-wide Style
        /// applies.
        /// </summary>
        private Style GetEffectiveStyle(int textPosition)
        {
            var decorationStyle = GetDecorationStyle(textPosition);
            return decorationStyle ?? Style;
        }

        private bool HasVaryingDecorationOverrides(Func<int, int> textPositionAt, int count)
        {
            // Returns true at the first glyph that differs from glyph 0, so the full loop runs
            // only for uniform runs.
            var firstDecoration = GetDecorationColor(textPositionAt(0));
            var firstStyle = GetEffectiveStyle(textPositionAt(0));
            for (var i = 1; i < count; i++)
            {
                var d = GetDecorationColor(textPositionAt(i));
                var s = GetEffectiveStyle(textPositionAt(i));
                if (!Equals(firstDecoration, d) || firstStyle != s)
                {
                    return true;
                }
            }
            return false;
        }

        private void DrawGlyphRunOutline(float baselineOriginX, float baselineOriginY, float advanceOffset, GlyphRun glyphRun, ref Matrix3x2 styleMatrix, Color4 effectiveColor, Style effectiveStyle)
        {
            // The outline is built in em units relative to the baseline origin; an odd bidi level
            // is passed as right-to-left, and the sink is closed before the geometry is drawn.
            using var geometry = devices.D2D.Factory.CreatePathGeometry();
            using (var sink = geometry.Open())
            {
                glyphRun.FontFace.GetGlyphRunOutline(glyphRun.FontEmSize, glyphRun.Indices, glyphRun.Advances, glyphRun.Offsets, glyphRun.IsSideways, glyphRun.BidiLevel % 2 > 0, sink);
                sink.Close();
            }
            // System.Numerics matrices apply left to right, so the sub-run shift happens in glyph
            // space, before styleMatrix and the move to the baseline origin.
            var advanceShift = advanceOffset != 0 ? Matrix3x2.CreateTranslation(advanceOffset, 0) : Matrix3x2.Identity;
            // Styles not listed here, Normal included, leave nothing drawn.
            switch (effectiveStyle)
            {
                case Style.Border:
                case Style.SharpBorder:
                case Style.SharpBorderLight:
                case Style.BorderLight:
                    Opacity = 1;
                    // Border width is the em size over 7 for Border and SharpBorder and over 14
                    // for the Light variants, so a 42-unit font gets a 6- or 3-unit stroke.
                    DrawBorder(geometry, advanceShift * styleMatrix * Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY), glyphRun.FontEmSize / (effectiveStyle is Style.Border or Style.SharpBorder ? 7 : 14), effectiveColor, effectiveStyle);
                    break;
                case Style.Shadow:
                case Style.ShadowLight:
                    {
                        Opacity = effectiveStyle == Style.Shadow ? 1 : 0.5f;
                        // The shadow sits em size / 24 right of and below the glyphs, 2 units for
                        // a 48-unit font; ShadowLight halves the color's alpha through Opacity.
                        devices.DeviceContext.Transform = advanceShift * styleMatrix * Matrix3x2.CreateTranslation(baselineOriginX + glyphRun.FontEmSize / 24f, baselineOriginY + glyphRun.FontEmSize / 24f);
                        devices.DeviceContext.FillGeometry(geometry, GetSolidColorBrush(new Color4(effectiveColor.R, effectiveColor.G, effectiveColor.B, effectiveColor.A * Opacity)));
                        devices.DeviceContext.Transform = Matrix3x2.Identity;
                        break;
                    }
            }
        }

        protected override void DrawStrikethroughLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect, int textPosition = 0)
        {
            // Style and color come from the single text position passed in, not from per-glyph
            // slices.
            var effectiveStyle = GetEffectiveStyle(textPosition);
            if (effectiveStyle == Style.Normal) return;
            var decorationColor = GetDecorationColor(textPosition);
            var effectiveColor = decorationColor ?? StyleColor;
            // The rectangle is in the line's local coordinates; unlike glyph runs, no advance
            // shift applies, only styleMatrix and the baseline translation.
            using var geo = devices.D2D.Factory.CreateRectangleGeometry(new RawRectF(localX, localY, localX + width, localY + thickness));

            switch (effectiveStyle)
            {
                case Style.Normal:
                    break;
                case Style.Border:
                case Style.SharpBorder:
                case Style.SharpBorderLight:
                case Style.BorderLight:
                    Opacity = 1;
                    DrawBorder(geo, styleMatrix * Matrix3x2.CreateTranslation(baseX, baseY), fontEmSize / (effectiveStyle is Style.Border or Style.SharpBorder ? 7 : 14), effectiveColor, effectiveStyle);
                    break;
                case Style.Shadow:
                case Style.ShadowLight:
                    {
                        Opacity = effectiveStyle == Style.Shadow ? 1 : 0.5f;
                        float d = fontEmSize / 24f;
                        devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baseX + d, baseY + d);
                        devices.DeviceContext.FillGeometry(geo, GetSolidColorBrush(new Color4(effectiveColor.R, effectiveColor.G, effectiveColor.B, effectiveColor.A * Opacity)));
                        devices.DeviceContext.Transform = Matrix3x2.Identity;
                        break;
                    }
            }
        }

        protected override void DrawUnderlineLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect, int textPosition = 0)
        {
            // Same rules as DrawStrikethroughLine, applied to the underline rectangle.
            var effectiveStyle = GetEffectiveStyle(textPosition);
            if (effectiveStyle == Style.Normal) return;
            var decorationColor = GetDecorationColor(textPosition);
            var effectiveColor = decorationColor ?? StyleColor;
            using var geo = devices.D2D.Factory.CreateRectangleGeometry(new RawRectF(localX, localY, localX + width, localY + thickness));

            switch (effectiveStyle)
            {
                case Style.Normal:
                    break;
                case Style.Border:
                case Style.SharpBorder:
                case Style.SharpBorderLight:
                case Style.BorderLight:
                    Opacity = 1;
                    DrawBorder(geo, styleMatrix * Matrix3x2.CreateTranslation(baseX, baseY), fontEmSize / (effectiveStyle is Style.Border or Style.SharpBorder ? 7 : 14), effectiveColor, effectiveStyle);
                    break;
                case Style.Shadow:
                case Style.ShadowLight:
                    {
                        Opacity = effectiveStyle == Style.Shadow ? 1 : 0.5f;
                        float d = fontEmSize / 24f;
                        devices.DeviceContext.Transform = styleMatrix * Matrix3x2.CreateTranslation(baseX + d, baseY + d);
                        devices.DeviceContext.FillGeometry(geo, GetSolidColorBrush(new Color4(effectiveColor.R, effectiveColor.G, effectiveColor.B, effectiveColor.A * Opacity)));
                        devices.DeviceContext.Transform = Matrix3x2.Identity;
                        break;
                    }
            }
        }

        private void DrawBorder(ID2D1PathGeometry path, Matrix3x2 styleMatrix, float borderWidth, Color4 color, Style effectiveStyle)
        {
            // Round joins for the plain borders and miter-or-bevel joins for the sharp ones; any
            // other style throws, so only the four border styles may be passed.
            var lineJoin = effectiveStyle switch
            {
                Style.Border or Style.BorderLight => LineJoin.Round,
                Style.SharpBorder or Style.SharpBorderLight => LineJoin.MiterOrBevel,
                _ => throw new NotImplementedException(string.Format(Texts.XXXIsNotImplementedExceptionMessage, effectiveStyle)),
            };
            // The geometry itself is transformed while the context transform is identity, so the
            // stroke width stays in untransformed units instead of being scaled by styleMatrix.
            using var geometry = devices.D2D.Factory.CreateTransformedGeometry(path, styleMatrix);
            // With a miter limit of 2, a corner whose miter would exceed twice half the stroke
            // width falls back to a bevel.
            using var style = devices.D2D.Factory.CreateStrokeStyle(new()
            {
                LineJoin = lineJoin,
                MiterLimit = 2f,
            });
            devices.DeviceContext.DrawGeometry(geometry, GetSolidColorBrush(color), borderWidth, style);
        }

        private void DrawBorder(ID2D1Geometry geometry, Matrix3x2 styleMatrix, float borderWidth, Color4 color, Style effectiveStyle)
        {
            var lineJoin = effectiveStyle switch
            {
                Style.Border or Style.BorderLight => LineJoin.Round,
                Style.SharpBorder or Style.SharpBorderLight => LineJoin.MiterOrBevel,
                _ => throw new NotImplementedException(string.Format(Texts.XXXIsNotImplementedExceptionMessage, effectiveStyle)),
            };
            using var geo = devices.D2D.Factory.CreateTransformedGeometry(geometry, styleMatrix);
            using var style = devices.D2D.Factory.CreateStrokeStyle(new()
            {
                LineJoin = lineJoin,
                MiterLimit = 2f,
            });
            devices.DeviceContext.DrawGeometry(geo, GetSolidColorBrush(color), borderWidth, style);
        }
    }
}
