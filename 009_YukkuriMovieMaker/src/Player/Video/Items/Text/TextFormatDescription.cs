/*
 * Describes a text item's font and base point and turns them into a DirectWrite text format.
 * CreateTextFormat finds the font by name among system fonts and then custom fonts, applies bold,
 * italic and a minimum size of 1, turns off wrapping, and derives reading direction, flow
 * direction, text alignment and paragraph alignment from BasePoint. The nine base points without a
 * V prefix give horizontal text and the others give vertical text, and IsVertical tests the same
 * set. The layout built from this format later replaces the wrapping mode.
 */
using System.Linq;
using Vortice.DirectWrite;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using FlowDirection = Vortice.DirectWrite.FlowDirection;
using TextAlignment = Vortice.DirectWrite.TextAlignment;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// テキスト書式の記述子
    /// </summary>
    internal readonly struct TextFormatDescription
    {
        /// <summary>
        /// Only stores the values; the font lookup and the size clamp happen in CreateTextFormat.
        /// </summary>
        public TextFormatDescription(string fontName, bool isBold, bool isItalic, double fontSize, BasePoint basePoint)
        {
            FontName = fontName;
            IsBold = isBold;
            IsItalic = isItalic;
            FontSize = fontSize;
            BasePoint = basePoint;
        }

        /// <summary>
        /// フォント名
        /// </summary>
        public string FontName { get; }

        /// <summary>
        /// 太字かどうか
        /// </summary>
        public bool IsBold { get; }

        /// <summary>
        /// 斜体かどうか
        /// </summary>
        public bool IsItalic { get; }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public double FontSize { get; }

        /// <summary>
        /// 基準点
        /// </summary>
        public BasePoint BasePoint { get; }

        /// <summary>
        /// Each call creates a new text format, which the caller is responsible for disposing.
        /// </summary>
        public IDWriteTextFormat CreateTextFormat(IDWriteFactory factory)
        {
            var fontName = FontName;
            // The first font whose name matches wins, with system fonts searched before custom
            // fonts; if none matches, a default Font is used, and a null canonical name is passed
            // as an empty string.
            var font = YukkuriMovieMaker.Plugin.SettingsBase<FontSettings>.Default.SystemFonts
                .Concat(YukkuriMovieMaker.Plugin.SettingsBase<FontSettings>.Default.CustomFonts)
                .Where(f => f.FontName == fontName)
                .DefaultIfEmpty(new Font())
                .First();

            // A null collection selects the system font collection. Bold raises the weight only
            // when the font's own weight is below 700, so a weight of 900 is kept. Italic replaces
            // the font's style, and a size of 0.5 becomes 1.
            var textFormat = factory.CreateTextFormat(
                font.CanonicalFontName ?? string.Empty,
                null,
                IsBold && (int)font.CanonicalFontWeight < 700 ? Vortice.DirectWrite.FontWeight.Bold : font.CanonicalFontWeight,
                IsItalic ? Vortice.DirectWrite.FontStyle.Italic : font.CanonicalFontStyle,
                font.CanonicalFontStretch,
                (float)Math.Max(1, FontSize));

            // No wrapping at the format level; CreateTextLayout sets the item's wrapping mode on
            // each layout.
            textFormat.WordWrapping = WordWrapping.NoWrap;

            if (BasePoint is BasePoint.LeftTop or BasePoint.CenterTop or BasePoint.RightTop or BasePoint.LeftCenter or BasePoint.CenterCenter or BasePoint.RightCenter or BasePoint.LeftBottom or BasePoint.CenterBottom or BasePoint.RightBottom)
            {
                // 横書きなら
                textFormat.ReadingDirection = ReadingDirection.LeftToRight;
                // Horizontal text: characters run left to right and lines stack top to bottom.
                textFormat.FlowDirection = FlowDirection.TopToBottom;
            }
            else
            {
                // 縦書きなら
                textFormat.ReadingDirection = ReadingDirection.TopToBottom;
                // Vertical text: characters run top to bottom and lines stack from right to left.
                textFormat.FlowDirection = FlowDirection.RightToLeft;
            }

            // Alignment along the reading direction: Left and VTop map to Leading, Center and
            // VCenter to Center, Right and VBottom to Trailing. A value outside these cases keeps
            // the format's default.
            switch (BasePoint)
            {
                case BasePoint.LeftTop:
                case BasePoint.LeftCenter:
                case BasePoint.LeftBottom:
                case BasePoint.VTopRight:
                case BasePoint.VTopCenter:
                case BasePoint.VTopLeft:
                    textFormat.TextAlignment = TextAlignment.Leading;
                    break;

                case BasePoint.CenterTop:
                case BasePoint.CenterCenter:
                case BasePoint.CenterBottom:
                case BasePoint.VCenterRight:
                case BasePoint.VCenterCenter:
                case BasePoint.VCenterLeft:
                    textFormat.TextAlignment = TextAlignment.Center;
                    break;

                case BasePoint.RightTop:
                case BasePoint.RightCenter:
                case BasePoint.RightBottom:
                case BasePoint.VBottomRight:
                case BasePoint.VBottomCenter:
                case BasePoint.VBottomLeft:
                    textFormat.TextAlignment = TextAlignment.Trailing;
                    break;
            }

            // Alignment across lines: top rows use Near and bottom rows use Far. For vertical text
            // lines stack from the right, so the *Right points use Near and the *Left points use
            // Far.
            switch (BasePoint)
            {
                case BasePoint.LeftTop:
                case BasePoint.CenterTop:
                case BasePoint.RightTop:
                case BasePoint.VTopRight:
                case BasePoint.VCenterRight:
                case BasePoint.VBottomRight:
                    textFormat.ParagraphAlignment = ParagraphAlignment.Near;
                    break;

                case BasePoint.LeftCenter:
                case BasePoint.CenterCenter:
                case BasePoint.RightCenter:
                case BasePoint.VTopCenter:
                case BasePoint.VCenterCenter:
                case BasePoint.VBottomCenter:
                    textFormat.ParagraphAlignment = ParagraphAlignment.Center;
                    break;

                case BasePoint.LeftBottom:
                case BasePoint.CenterBottom:
                case BasePoint.RightBottom:
                case BasePoint.VTopLeft:
                case BasePoint.VCenterLeft:
                case BasePoint.VBottomLeft:
                    textFormat.ParagraphAlignment = ParagraphAlignment.Far;
                    break;
            }

            return textFormat;
        }

        /// <summary>
        /// 縦書きかどうか
        /// </summary>
        public bool IsVertical => BasePoint is not (BasePoint.LeftTop or BasePoint.CenterTop or BasePoint.RightTop or BasePoint.LeftCenter or BasePoint.CenterCenter or BasePoint.RightCenter or BasePoint.LeftBottom or BasePoint.CenterBottom or BasePoint.RightBottom);
    }
}
