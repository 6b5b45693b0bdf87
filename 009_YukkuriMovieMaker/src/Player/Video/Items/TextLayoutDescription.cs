/*
 * Describes one block of text: its line height as a percentage, its letter spacing, its wrapping
 * mode, its wrap limit and its text. It then builds a DirectWrite text layout from that
 * description. The first line's metrics are read before and after the custom line and letter
 * spacing are applied. Their difference gives a drawing offset that keeps the baseline where the
 * default spacing put it and that shifts the text for its alignment.
 */
using System;
using System.Drawing;
using System.Linq;
using Vortice.DirectWrite;
using TextAlignment = Vortice.DirectWrite.TextAlignment;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{

    internal readonly struct TextLayoutDescription
    {
        /// <summary>
        /// 行の高さ
        /// </summary>
        public double LineHeight { get; }

        public double LetterSpacing { get;}
        

        public string Text { get;}

        /// <summary>
        /// \r\nの直前と末尾に改行しない文字を挿入したもの。レイアウトに反映させる時はこちらを使う
        /// </summary>
        public string FixedText { get; }

        public WordWrap WordWrap { get; }

        public double MaxWidth { get; }

        public int Length { get; }

        public TextLayoutDescription(double lineHeight, double letterSpacing, string text, WordWrap wordWrap, double maxWidth)
        {
            LineHeight = lineHeight;
            LetterSpacing = letterSpacing;
            Text = text;
            // A null Text becomes a single zero-width space here, while Length below stays 0.
            FixedText = Text ?? string.Empty;
            FixedText = FixedText.Replace("\r\n", "\u200B\r\n");
            FixedText += "\u200B";
            WordWrap = wordWrap;
            MaxWidth = maxWidth;
            // Counts Unicode scalar values of the original text, so the inserted zero-width spaces
            // are excluded and a surrogate pair counts once: "a😀" gives 2, although its string
            // Length is 3.
            Length = (Text ?? string.Empty).EnumerateRunes().Count();
        }

        public (IDWriteTextLayout textLayout, PointF offset) CreateTextLayout(IDWriteFactory factory, IDWriteTextFormat textFormat)
        {
            try
            {

                // The layout starts with zero size, and only the wrap limit is set afterwards.
                var textLayout = factory.CreateTextLayout(FixedText, textFormat, 0, 0);

                using var textLayout3 = textLayout.QueryInterface<IDWriteTextLayout3>();
                
                textLayout3.WordWrapping = WordWrap;

                // In vertical reading the MaxWidth value limits the layout's height instead of its
                // width.
                if (textFormat.ReadingDirection == ReadingDirection.TopToBottom)
                {
                    textLayout3.MaxHeight = (float)MaxWidth;
                }
                else
                {
                    textLayout3.MaxWidth = (float)MaxWidth;
                }

                // These metrics must be read before the spacing calls below, because they serve as
                // the default-spacing reference for the offset.
                var lm = textLayout3.LineMetrics[0];

                // A zero-height line gives a ratio of 0, which avoids dividing by zero.
                var lineHeightRatio = lm.Height == 0 ? 0 : lm.Baseline / lm.Height;

                // LineHeight is a percentage. With 150, a baseline of 16 and a height of 20, the
                // line spacing is 1.5 and the baseline is 1.5 × 0.8 = 1.2.
                textLayout3.SetLineSpacing(LineSpacingMethod.Proportional, (float)LineHeight / 100, (float)LineHeight / 100 * lineHeightRatio);
                textLayout3.SetCharacterSpacing(leadingSpacing: 0, trailingSpacing: (float)LetterSpacing, minimumAdvanceWidth: 0, textRange: new TextRange() { StartPosition = 0, Length = FixedText.Length });

                var lm2 = textLayout3.LineMetrics[0];

                float offsetY;
                if (textFormat.ParagraphAlignment == ParagraphAlignment.Near)
                {
                    // With near alignment, the text is shifted by the change in baseline so the
                    // baseline stays put.
                    offsetY = lm.Baseline - lm2.Baseline;
                }
                else if (textFormat.ParagraphAlignment == ParagraphAlignment.Center)
                {
                    // With center alignment, the shift is the change in how far the baseline sits
                    // from the middle of the line.
                    offsetY = -(lm.Height - lm.Baseline) + lm.Height / 2
                        - (-(lm2.Height - lm2.Baseline) + lm2.Height / 2);
                }
                else
                {
                    // With far alignment, the shift is the change in the distance below the
                    // baseline.
                    offsetY = lm2.Height - lm2.Baseline - (lm.Height - lm.Baseline);
                }

                PointF offset;

                if (textFormat.ReadingDirection == ReadingDirection.LeftToRight)
                {
                    var metrics = textLayout3.Metrics;
                    // Letter spacing is added after the last character too, so positive spacing is
                    // removed before aligning. Negative spacing is left in.
                    var layoutWidth = metrics.LayoutWidth - (float)Math.Max(0, LetterSpacing);

                    float offsetX;
                    switch (textFormat.TextAlignment)
                    {
                        case TextAlignment.Leading:
                            offsetX = 0;
                            break;
                        case TextAlignment.Center:
                            offsetX = -layoutWidth / 2;
                            break;
                        case TextAlignment.Trailing:
                            offsetX = -layoutWidth;
                            break;
                        // Any other alignment, such as justified, throws.
                        default: throw new NotImplementedException();
                    }
                    offset = new PointF(offsetX, offsetY);
                }
                else
                {
                    var metrics = textLayout3.Metrics;
                    var layoutHeight = metrics.LayoutHeight - (float)Math.Max(0, LetterSpacing);

                    float offsetX;
                    switch (textFormat.TextAlignment)
                    {
                        case TextAlignment.Leading:
                            offsetX = 0;
                            break;
                        case TextAlignment.Center:
                            offsetX = -layoutHeight / 2;
                            break;
                        case TextAlignment.Trailing:
                            offsetX = -layoutHeight;
                            break;
                        default: throw new NotImplementedException();
                    }

                    // The axes are swapped for vertical text.
                    offset = new PointF(-offsetY, offsetX);
                }
                

                // textLayout3 is disposed by its using declaration, while the returned layout
                // belongs to the caller.
                return (textLayout, offset);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
