/*
 * Draws the foreground of a text glyph run. DirectWrite is first asked to split the run into color
 * layers, and each layer is drawn according to its image format: as a bitmap, as SVG, or as a
 * solid-colored outline. If that translation does not succeed, the whole run is drawn with a
 * single brush. Afterwards a transparent, zero-height rectangle is filled along the run, and the
 * device transform is reset to identity.
 */
using System.Linq;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Items
{

    internal class CustomTextForegroundRenderer : CustomTextRendererBase
    {
        public CustomTextForegroundRenderer(IGraphicsDevicesAndContext devices) : base(devices)
        {
        }

        public Color4 ForegroundColor { get; set; }

        protected override void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, ref System.Numerics.Matrix3x2 styleMatrix, SharpGen.Runtime.IUnknown drawingEffect)
        {
            base.DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, ref styleMatrix, drawingEffect);

            var measuringMode = Vortice.DCommon.MeasuringMode.Natural;

            // Translation fails for runs that have no color glyphs, and those runs fall through to
            // the single-brush path below.
            if (factory.TranslateColorGlyphRun(new System.Numerics.Vector2(baselineOriginX, baselineOriginY), glyphRun, null, Vortice.DCommon.GlyphImageFormats.All, measuringMode, styleMatrix, 0, out var enumerator).Success)
            {
                // The enumerator is handed to the shared disposer rather than being disposed here.
                disposer.Collect(enumerator);
                while (enumerator.MoveNext())
                {
                    var run = enumerator.CurrentRun;
                    var origin = new System.Drawing.PointF(run.BaselineOriginX, run.BaselineOriginY);
                    // Each layer carries its own baseline origin, so that origin is folded into
                    // the transform and the glyphs are drawn at zero.
                    devices.DeviceContext.Transform = styleMatrix * System.Numerics.Matrix3x2.CreateTranslation(origin.X, origin.Y);

                    switch (run.GlyphImageFormat)
                    {
                        case Vortice.DCommon.GlyphImageFormats.Jpeg:
                        case Vortice.DCommon.GlyphImageFormats.Png:
                        case Vortice.DCommon.GlyphImageFormats.PremultipliedB8G8R8A8:
                        case Vortice.DCommon.GlyphImageFormats.Tiff:
                            devices.DeviceContext.DrawColorBitmapGlyphRun(run.GlyphImageFormat, System.Numerics.Vector2.Zero, run.GlyphRun, measuringMode);
                            break;
                        case Vortice.DCommon.GlyphImageFormats.Svg:
                            devices.DeviceContext.DrawSvgGlyphRun(System.Numerics.Vector2.Zero, run.GlyphRun, GetSolidColorBrush(ForegroundColor), null, 0, measuringMode);
                            break;
                        default:
                            // Palette index 0xFFFF marks a layer that takes the text's foreground
                            // color instead of a palette entry.
                            var color = run.PaletteIndex == 0xffff ? ForegroundColor : run.RunColor;
                            var brush = GetSolidColorBrush(color);
                            devices.DeviceContext.DrawGlyphRun(System.Numerics.Vector2.Zero, run.GlyphRun, brush, measuringMode);
                            break;
                    }
                }
            }
            else
            {
                ID2D1SolidColorBrush brush;
                var dispose = false;
                // A drawing effect attached to the text supplies its own brush. QueryInterface
                // returns a new reference, so only that brush is disposed afterwards; cached
                // brushes are left alone.
                if (drawingEffect is SharpGen.Runtime.ComObject c)
                {
                    brush = c.QueryInterface<ID2D1SolidColorBrush>();
                    dispose = true;
                }
                else
                {
                    brush = GetSolidColorBrush(ForegroundColor);
                }
                devices.DeviceContext.Transform = styleMatrix * System.Numerics.Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY);
                devices.DeviceContext.DrawGlyphRun(System.Numerics.Vector2.Zero, glyphRun, brush, measuringMode);
                if (dispose)
                    brush?.Dispose();
            }

            if (!IsDevided && glyphRun.Offsets != null && glyphRun.Advances != null)
            {
                // A bidi level of exactly 1 means right-to-left, so the width is negated. For
                // example, advances of 10, 12 and 8 sum to 30, which becomes -30 for such a run.
                var flow = glyphRun.BidiLevel == 1 ? -1 : 1;
                var pos = glyphRun.Offsets.Select(x => x.AdvanceOffset).Max();
                var width = glyphRun.Advances.Sum() * flow;

                // The rectangle runs from the largest advance offset to pos plus width minus
                // LetterSpacing, with zero height and a fully transparent brush.
                devices.DeviceContext.FillRectangle(new(pos, 0, pos + width - LetterSpacing, 0), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
            }
            else if (IsDevided)
            {
                devices.DeviceContext.FillRectangle(new(0, 0, 0, 0), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
            }

            // This reset follows every branch, so later drawing on the shared context starts
            // untransformed.
            devices.DeviceContext.Transform = System.Numerics.Matrix3x2.Identity;
        }
    }
}
