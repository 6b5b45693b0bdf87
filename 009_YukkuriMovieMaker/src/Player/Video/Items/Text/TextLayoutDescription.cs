/*
 * Describes line height, letter spacing, text, wrapping and maximum extent, and builds a
 * DirectWrite layout from them. The constructor appends a zero-width space before every CRLF and
 * at the end to form FixedText, which is what gets laid out; Length counts display units of the
 * unmodified Text. CreateTextLayout applies wrapping, maximum extent, proportional line spacing,
 * character spacing and the line-end trailing adjustment. CalculateDrawingPosition takes that
 * layout, briefly switches it to default line spacing to compare line metrics, restores the
 * spacing, and returns an offset that removes the extra space line spacing adds at the top or
 * bottom of the block.
 */
using System.Drawing;
using Vortice.DirectWrite;
using YukkuriMovieMaker.Project.Items;
using TextAlignment = Vortice.DirectWrite.TextAlignment;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// Immutable; FixedText and Length are computed once in the constructor.
    /// </summary>
    internal readonly struct TextLayoutDescription
    {
        /// <summary>
        /// 行間(%)
        /// </summary>
        public double LineHeight { get; }

        /// <summary>
        /// 文字間隔(ピクセル)
        /// </summary>
        public double LetterSpacing { get; }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// テキスト(ゼロ幅改行挿入済み)
        /// </summary>
        public string FixedText { get; }

        /// <summary>
        /// 折り返し方式
        /// </summary>
        public WordWrap WordWrap { get; }

        /// <summary>
        /// レイアウトの最大幅(全角基準)
        /// </summary>
        public double MaxWidth { get; }

        /// <summary>
        /// 長さ(文字列の長さではなく文字数)
        /// </summary>
        public int Length { get; }

        public TextLayoutDescription(
            double lineHeight,
            double letterSpacing,
            string text,
            WordWrap wordWrap,
            double maxWidth)
        {
            LineHeight = lineHeight;
            LetterSpacing = letterSpacing;
            Text = text;
            // A null Text becomes an empty FixedText.
            FixedText = Text ?? string.Empty;
            // E.g. "A\r\nB" becomes "A", ZWSP, CR, LF, "B", ZWSP: length 4 grows to 6.
            FixedText = FixedText.Replace("\r\n", "\u200B\r\n") + "\u200B";
            WordWrap = wordWrap;
            MaxWidth = maxWidth;
            // Counted from Text, so the added zero-width spaces are not included.
            Length = YukkuriMovieMaker.Commons.TextDisplayUnits.Count(Text.AsSpan());
        }

        /// <summary>
        /// レイアウト処理を行う
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="textFormat"></param>
        /// <returns></returns>
        public IDWriteTextLayout CreateTextLayout(IDWriteFactory factory, IDWriteTextFormat textFormat)
        {
            // Kept outside the try so the layout can be disposed if a later step throws.
            IDWriteTextLayout? layout = null;
            try
            {
                // Created with zero width and height; only the extent along the reading direction
                // is replaced below.
                layout = factory.CreateTextLayout(FixedText, textFormat, 0, 0);
                using var layout3 = layout.QueryInterface<IDWriteTextLayout3>();
                // The item's WordWrap value is cast directly, so its numbers must match
                // DirectWrite's wrapping values; this replaces the format's NoWrap.
                layout3.WordWrapping = (WordWrapping)WordWrap;

                // MaxWidth is measured along the reading direction, so vertical text limits the
                // layout height instead.
                if (textFormat.ReadingDirection == ReadingDirection.TopToBottom)
                    layout3.MaxHeight = (float)MaxWidth;
                else
                    layout3.MaxWidth = (float)MaxWidth;
                ApplyLineSpacing(layout3);

                // Applies one spacing value to the whole FixedText, including the added zero-width
                // spaces, with zero leading spacing and zero minimum advance.
                layout3.SetCharacterSpacing(0, (float)LetterSpacing, 0, new TextRange(0, FixedText.Length));

                TextHelper.ApplyZeroTrailingAtLineEnds(layout3, FixedText);

                return layout;
            }
            catch (Exception)
            {
                // The layout is disposed only on failure; on success the caller owns it. The
                // queried layout3 is disposed by its using in both cases.
                layout?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// 行間をレイアウトに設定する
        /// </summary>
        private void ApplyLineSpacing(IDWriteTextLayout3 layout3)
        {
            // Converts percent to a factor used for both height and baseline, e.g. 150 gives 1.5.
            var lineSpacing = (float)LineHeight / 100;
            layout3.SetLineSpacing(LineSpacingMethod.Proportional, lineSpacing, lineSpacing);
        }

        /// <summary>
        /// ベースポイントとテキストのストローク幅による描画位置補正を含む座標を返す
        /// </summary>
        public PointF CalculateDrawingPosition(IDWriteTextLayout layout, IDWriteTextFormat textFormat)
        {
            // Expects a layout from CreateTextLayout, because the finally block restores
            // ApplyLineSpacing's setting, and reads the first and last line of its metrics.
            try
            {
                using var layout3 = layout.QueryInterface<IDWriteTextLayout3>();

                // 行間が含まれていないときのレイアウトを取得するために行間を変更する
                LineMetrics1[] roughLineMetrics;
                try
                {
                    // Default spacing gives the reference line metrics; the finally block puts the
                    // proportional spacing back even if reading the metrics throws.
                    layout3.SetLineSpacing(LineSpacingMethod.Default, 0, 0);
                    roughLineMetrics = layout3.LineMetrics;
                }
                finally
                {
                    //行間設定を戻す
                    ApplyLineSpacing(layout3);
                }

                //行間が含まれているときのレイアウトを取得
                var lineMetrics = layout3.LineMetrics;

                //一行目のズレを計算する
                var firstDifference = lineMetrics[0].Baseline - roughLineMetrics[0].Baseline;

                //最終行のズレを計算する
                var lastLineMetricsWithLineSpacing = lineMetrics[^1];
                // Depth below the baseline on the last line with spacing, compared with the same
                // depth without it. E.g. height 72, baseline 48 gives 24; height 52, baseline 40
                // gives 12; the difference is 12.
                var lastDescent = lastLineMetricsWithLineSpacing.Height - lastLineMetricsWithLineSpacing.Baseline;
                var lastLineMetricsWithoutLineSpacing = roughLineMetrics[^1];
                var lastDescent2 = lastLineMetricsWithoutLineSpacing.Height - lastLineMetricsWithoutLineSpacing.Baseline;
                var lastDifference = lastDescent - lastDescent2;

                //Y座標を計算する
                float y;
                // With a first baseline of 48 against 40 (difference 8) and a last difference of
                // 12: Near gives -8, Center (12 - 8) / 2 = 2, Far 12. The block moves so the base
                // point edge ignores the extra spacing.
                if (textFormat.ParagraphAlignment == ParagraphAlignment.Near)
                    y = -firstDifference;
                else if (textFormat.ParagraphAlignment == ParagraphAlignment.Center)
                    y = (lastDifference - firstDifference) / 2;
                else
                    y = lastDifference;

                float x;
                // For horizontal text the offset along the line uses the layout width, e.g. width
                // 400 gives 0, -200 or -400 for Leading, Center or Trailing.
                if (textFormat.ReadingDirection == ReadingDirection.LeftToRight)
                {
                    var metrics = layout3.Metrics;
                    var widthWithSpacing = metrics.LayoutWidth;

                    var textAlignment = textFormat.TextAlignment;
                    // Any other alignment, such as Justified, throws NotImplementedException.
                    x = textAlignment switch
                    {
                        TextAlignment.Leading => 0,
                        TextAlignment.Center => -widthWithSpacing / 2,
                        TextAlignment.Trailing => -widthWithSpacing,
                        _ => throw new NotImplementedException(),
                    };

                    return new PointF(x, y);
                }
                else
                {
                    // Vertical text uses the layout height, which CreateTextLayout set from
                    // MaxWidth.
                    var metrics = layout3.Metrics;
                    var heightWithSpacing = metrics.LayoutHeight;

                    var textAlignment = textFormat.TextAlignment;
                    x = textAlignment switch
                    {
                        TextAlignment.Leading => 0,
                        TextAlignment.Center => -heightWithSpacing / 2,
                        TextAlignment.Trailing => -heightWithSpacing,
                        _ => throw new NotImplementedException(),
                    };

                    // Axes are swapped for vertical text: the reading-direction offset becomes Y,
                    // and the line-spacing correction becomes -X because lines stack from the
                    // right, e.g. y = 2 becomes X = -2.
                    return new PointF(-y, x);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
