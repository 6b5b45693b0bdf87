/*
 * Draws DirectWrite glyph runs onto the shared Direct2D device context and records metrics of the
 * most recent run (origin, summed advance, strikethrough offset, upright orientation), which the
 * caller reads after a draw. Both DrawGlyphRun overloads record metrics first, then call
 * DrawGlyphRunCore, and release the callback resources in a finally block. DrawGlyphRunCore builds
 * a rotation, translation and context transform, optionally strokes or fills the glyph outline in
 * the style colour, draws the glyphs in the text colour, and then restores the context transform.
 * Underlines, strikethroughs and inline objects are ignored. The Last* properties are overwritten
 * by every run, so they describe only the latest one.
 */
using SharpGen.Runtime;
using System.Linq;
using System.Numerics;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// ルビ表示用レンダラー。描画した字形断片の原点・送り・取消線 Y オフセット・グリフ向きを記録する。
    /// </summary>
    class RubyTextRenderer : CallbackBase, IDWriteTextRenderer1
    {
        /// <summary>
        /// Supplies the Direct2D factory for outline geometries and the device context whose
        /// Transform each draw reads, changes and then restores.
        /// </summary>
        private readonly IGraphicsDevicesAndContext devices;

        /// <summary>文字の前景色（描画効果のブラシ色があればそちらを優先する）</summary>
        public Color4 ForegroundColor { get; set; }

        /// <summary>フォントスタイル由来のスタイル色（縁取り・影用）</summary>
        public Color4 StyleColor { get; set; }

        /// <summary>
        /// Any value other than Normal makes DrawGlyphRunCore build the glyph outline for a border
        /// or shadow before the glyphs are drawn.
        /// </summary>
        public Project.Items.Style Style { get; set; }
        /// <summary>
        /// Read only by the orientation-aware DrawGlyphRun overload: when true, every run is drawn
        /// rotated by π/2, whatever orientation DirectWrite reports.
        /// </summary>
        public bool IsVertical { get; set; }

        /// <summary>
        /// メイン文字列上でのタグ装飾区間。
        /// 区間 `(TextPosition, Length, Color)` を DrawGlyphRun の `TextPosition`（メイン文字列上の文字位置）と照合し、
        /// 該当範囲内のルビグリフなら縁取り・影の色として Color を使う。null ならタグ装飾なし。
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<(int TextPosition, int Length, Color4 Color)>? PerCharDecorations { get; set; }

        /// <summary>直前に描画した字形断片の原点 X 座標</summary>
        public float LastBaselineOriginX { get; private set; }

        /// <summary>直前に描画した字形断片の原点 Y 座標</summary>
        public float LastBaselineOriginY { get; private set; }

        /// <summary>直前に描画した字形断片の送り（アドバンスの総和）</summary>
        public float LastGlyphAdvance { get; private set; }

        /// <summary>直前に描画した字形断片の取消線 Y オフセット</summary>
        public float LastStrikethroughOffset { get; private set; }

        /// <summary>直前に描画した字形断片のグリフ向きが0度（回転なし）かどうか</summary>
        public bool LastIsVerticalUpright { get; private set; }

        public RubyTextRenderer(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
        }

        /// <summary>
        /// The default RawBool is false, so pixel snapping stays enabled.
        /// </summary>
        public RawBool IsPixelSnappingDisabled(nint clientDrawingContext) => default;

        /// <summary>
        /// DirectWrite is given the transform currently set on the shared context.
        /// </summary>
        public Matrix3x2 GetCurrentTransform(nint clientDrawingContext) => devices.DeviceContext.Transform;

        /// <summary>
        /// One pixel per DIP, so layout units are used directly as pixels.
        /// </summary>
        public float GetPixelsPerDip(nint clientDrawingContext) => 1;

        /// <summary>
        /// This overload, and the strikethrough and inline-object callbacks below it, draw nothing,
        /// so those decorations never appear.
        /// </summary>
        public void DrawUnderline(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            ref Underline underline,
            IUnknown clientDrawingEffect)
        { }

        public void DrawStrikethrough(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            ref Strikethrough strikethrough,
            IUnknown clientDrawingEffect)
        { }

        public void DrawInlineObject(
            nint clientDrawingContext,
            float originX,
            float originY,
            IDWriteInlineObject inlineObject,
            RawBool isSideways,
            RawBool isRightToLeft,
            IUnknown clientDrawingEffect)
        { }

        public void DrawUnderline(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            ref Underline underline,
            IUnknown clientDrawingEffect)
        { }

        public void DrawStrikethrough(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            ref Strikethrough strikethrough,
            IUnknown clientDrawingEffect)
        { }

        public void DrawInlineObject(
            nint clientDrawingContext,
            float originX,
            float originY,
            GlyphOrientationAngle orientationAngle,
            IDWriteInlineObject inlineObject,
            RawBool isSideways,
            RawBool isRightToLeft,
            IUnknown clientDrawingEffect)
        { }

        /// <summary>
        /// The metrics record the orientation angle DirectWrite passes in, but the drawing rotation
        /// comes only from IsVertical.
        /// </summary>
        public void DrawGlyphRun(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            MeasuringMode measuringMode,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            IUnknown clientDrawingEffect)
        {
            try
            {
                // Metrics are stored before drawing, so they are updated even if drawing later
                // throws.
                RecordGlyphMetrics(baselineOriginX, baselineOriginY, orientationAngle, glyphRun);

                float verticalOrientationAngle = IsVertical ? MathF.PI / 2 : 0;
                DrawGlyphRunCore(baselineOriginX, baselineOriginY, verticalOrientationAngle, measuringMode, glyphRun, glyphRunDescription, clientDrawingEffect);
            }
            finally
            {
                // Runs even when drawing throws, so the run's callback resources are always handed
                // back.
                CustomTextRendererBase.DisposeGlyphRunCallbackResources(glyphRun, clientDrawingEffect);
            }
        }

        /// <summary>
        /// This overload has no orientation argument, so it records the run as upright (angle 0)
        /// and draws it without rotation.
        /// </summary>
        public void DrawGlyphRun(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            MeasuringMode measuringMode,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            IUnknown clientDrawingEffect)
        {
            try
            {
                RecordGlyphMetrics(baselineOriginX, baselineOriginY, 0, glyphRun);
                DrawGlyphRunCore(baselineOriginX, baselineOriginY, 0, measuringMode, glyphRun, glyphRunDescription, clientDrawingEffect);
            }
            finally
            {
                CustomTextRendererBase.DisposeGlyphRunCallbackResources(glyphRun, clientDrawingEffect);
            }
        }

        /// <summary>
        /// グリフの原点・送りの総和・取消線 Y オフセット・グリフ向きを記録する。
        /// </summary>
        private void RecordGlyphMetrics(float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, GlyphRun glyphRun)
        {
            LastBaselineOriginX = baselineOriginX;
            LastBaselineOriginY = baselineOriginY;
            // Total advance of the run, e.g. advances 10, 12 and 11 give 33; an empty run gives 0.
            LastGlyphAdvance = glyphRun.Advances.Length > 0 ? glyphRun.Advances.Sum() : 0;

            var fontMetrics = glyphRun.FontFace.Metrics;
            // Converts the font's strikethrough position from design units to the run's size, e.g.
            // em size 40, position 300, 1000 units per em gives 12.
            LastStrikethroughOffset = glyphRun.FontEmSize * fontMetrics.StrikethroughPosition / fontMetrics.DesignUnitsPerEm;

            // True only for the 0-degree angle; the other overload always ends up here with 0.
            LastIsVerticalUpright = orientationAngle == GlyphOrientationAngle.Angle0Degrees;
        }

        private void DrawGlyphRunCore(
            float baselineOriginX,
            float baselineOriginY,
            float orientRad,
            MeasuringMode measuringMode,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            IUnknown clientDrawingEffect)
        {
            //表示用コンテキストの行列を取得
            var matrix = devices.DeviceContext.Transform;

            //文字の回転行列を作成
            var rotation = orientRad != 0 ? Matrix3x2.CreateRotation(orientRad) : Matrix3x2.Identity;

            //文字の原点を移動する行列を作成
            var movedOrigin = Matrix3x2.CreateTranslation(baselineOriginX, baselineOriginY);

            // Matrix3x2 uses row vectors, so the glyph is first rotated about its own origin, then
            // moved to the baseline origin, then mapped by the context transform. Swapping the
            // order would rotate around the layout origin instead.
            var gr = rotation * movedOrigin * matrix;

            // Local copies let a brush effect or a decoration range change one run without
            // touching the properties.
            Color4 textColor = ForegroundColor;
            Color4 styleColor = StyleColor;
            // A solid-colour brush attached as the drawing effect replaces only the fill colour;
            // the border and shadow colour is not affected. The queried reference is disposed
            // after its colour is read.
            if (clientDrawingEffect is ComObject com &&
                com.QueryInterface<ID2D1SolidColorBrush>() is ID2D1SolidColorBrush ccb)
            {
                using (ccb)
                    textColor = ccb.Color;
            }

            // タグによる装飾区間対応。渡されたメイン文字列上の TextPosition で照合し、該当区間があれば縁取り・影の色を上書きする。
            int glyphSourcePos = glyphRunDescription.TextPosition;
            // Only the run's starting text position is tested, so the whole run takes one colour.
            // The first matching range wins and each range excludes its end, e.g. (5, 3) covers
            // positions 5 to 7 but not 8.
            if (PerCharDecorations is not null)
            {
                foreach (var (decStart, decLen, decColor) in PerCharDecorations)
                {
                    if (glyphSourcePos >= decStart && glyphSourcePos < decStart + decLen)
                    {
                        styleColor = decColor;
                        break;
                    }
                }
            }

            // The outline is built only for styled text and is drawn before the glyphs, so the
            // glyph fill lands on top of the stroke or shadow.
            if (Style != Project.Items.Style.Normal)
            {
                // Builds the outline in glyph-local coordinates from the run's indices, advances
                // and offsets; an odd bidi level marks the run as right-to-left.
                using var geometry = devices.D2D.Factory.CreatePathGeometry();
                //パスを開く
                using (var sink = geometry.Open())
                {
                    //文字列からパスを取得する
                    glyphRun.FontFace.GetGlyphRunOutline(glyphRun.FontEmSize, glyphRun.Indices, glyphRun.Advances, glyphRun.Offsets, glyphRun.IsSideways, glyphRun.BidiLevel % 2 > 0, sink);
                    sink.Close();
                }

                if (Style is Project.Items.Style.Border or Project.Items.Style.BorderLight or Project.Items.Style.SharpBorder or Project.Items.Style.SharpBorderLight)
                {
                    // Border and BorderLight use round joins; the sharp variants use
                    // miter-or-bevel joins with a miter limit of 2.
                    var join = Style is Project.Items.Style.Border or Project.Items.Style.BorderLight ? LineJoin.Round : LineJoin.MiterOrBevel;

                    // The stroke width is the em size divided by 7 for Border and SharpBorder and
                    // by 14 for the light variants, e.g. em 28 gives 4 or 2.
                    var size = glyphRun.FontEmSize / (Style is Project.Items.Style.Border or Project.Items.Style.SharpBorder ? 7 : 14);
                    using var tGeo = devices.D2D.Factory.CreateTransformedGeometry(geometry, gr);
                    using var stroke = devices.D2D.Factory.CreateStrokeStyle(new StrokeStyleProperties() { LineJoin = join, MiterLimit = 2 });
                    using var brush = devices.DeviceContext.CreateSolidColorBrush(styleColor);

                    // The geometry already carries gr, so the context is set to identity; leaving
                    // gr set would apply the transform twice.
                    devices.DeviceContext.Transform = Matrix3x2.Identity;
                    devices.DeviceContext.DrawGeometry(tGeo, brush, size, stroke);
                }

                if (Style is Project.Items.Style.Shadow or Project.Items.Style.ShadowLight)
                {
                    // Shadow is drawn at the style colour's full alpha, ShadowLight at half.
                    var opacity = Style is Project.Items.Style.Shadow ? 1 : 0.5f;

                    var shadowOffsetUnit = glyphRun.FontEmSize / 24;
                    // The offset is em/24 on both axes and is turned with the glyph, e.g. em 48
                    // gives (2, 2) upright and about (-2, 2) when rotated by π/2.
                    var shadowOffsetUnitInPixel = Vector2.Transform(new Vector2(shadowOffsetUnit, shadowOffsetUnit), rotation);

                    var shadowOrigin = Matrix3x2.CreateTranslation(baselineOriginX + shadowOffsetUnitInPixel.X, baselineOriginY + shadowOffsetUnitInPixel.Y);
                    // Same order as gr, with the shadow origin in place of the glyph origin.
                    var shadowGr = rotation * shadowOrigin * matrix;

                    using var tGeo = devices.D2D.Factory.CreateTransformedGeometry(geometry, shadowGr);
                    // The opacity scales only the alpha of the style colour.
                    using var sb = devices.DeviceContext.CreateSolidColorBrush(new Color4(styleColor.R, styleColor.G, styleColor.B, styleColor.A * opacity));

                    devices.DeviceContext.Transform = Matrix3x2.Identity;
                    devices.DeviceContext.FillGeometry(tGeo, sb);
                }
            }

            //行列を表示用コンテキストへ設定する
            devices.DeviceContext.Transform = gr;

            //描画に使用するブラシ
            using var brush2 = devices.DeviceContext.CreateSolidColorBrush(textColor);
            //文字を表示
            devices.DeviceContext.DrawGlyphRun(new Vector2(), glyphRun, brush2, measuringMode);

            // Restores the transform read at the start, which the style branches and the glyph
            // draw replaced, so later drawing on the shared context is unaffected.
            devices.DeviceContext.Transform = matrix;
        }
    }
}
