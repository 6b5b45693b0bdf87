/*
 * Produces text for .exo files. GetFormattedText goes through each decoration in order, takes the
 * slice of text it covers, and wraps that slice in a colour tag from GetColorDecoration, inside a
 * span tag from GetSpanDecoration. GetExoHexString is separate: it writes a string as hex UTF-16
 * code units and pads the result to 1024 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Exo;

internal static class ExoHelper
{
    /// <summary>
    /// 装飾情報から.exoファイルで使用する書式付きの文字列を作る
    /// </summary>
    public static string GetFormattedText(string text, double fontSize, IEnumerable<TextDecoration> decorations, IEnumerable<Font> fonts)
    {
        // With no decorations, the text is returned as is, with no tags.
        if (!decorations.Any()) return text;

        string formatted = "";
        foreach (var decoration in decorations)
        {
            // The length is clamped to what remains of the text. For example, text length 5, Start
            // 3 and Length 10 give 2. The check below skips a Start at or past the end, so
            // Substring never gets an out-of-range start.
            int length = Math.Min(text.Length - decoration.Start, decoration.Length);
            if (text.Length <= decoration.Start || length == 0) continue;
            string item = text.Substring(decoration.Start, length);

            GetSpanDecoration(decoration, fontSize, fonts, out var spanStart, out var spanEnd);
            GetColorDecoration(decoration, out var colorStart, out var colorEnd);

            formatted += $"{spanStart}{colorStart}{item}{colorEnd}{spanEnd}";
        }
        return formatted;
    }

    /// <summary>
    /// 装飾情報から.exo書式のspan装飾文字を作成する
    /// </summary>
    private static void GetSpanDecoration(TextDecoration decorations, double fontSize, IEnumerable<Font> fonts, out string spanStart, out string spanEnd)
    {
        // At scale 1, with no font and no style, no span tag is written.
        if (decorations.Scale == 1 && decorations.Font == null && !decorations.IsBold && !decorations.IsItalic)
        {
            spanStart = string.Empty;
            spanEnd = string.Empty;
            return;
        }

        // Size, font and style are joined by commas, and empty fields keep their commas. For
        // example, fontSize 40, Scale 1.5 and bold only give "<s60,,B>". An unmatched font name is
        // written as given.
        var spanItems = new List<string>
        {
            decorations.Scale == 1 ? string.Empty : $"{(int)(fontSize * decorations.Scale)}",
            decorations.Font == null ? string.Empty : fonts.FirstOrDefault(x => x.FontName == decorations.Font)?.ExoFontName ?? decorations.Font,
            (decorations.IsBold ? "B" : "") + (decorations.IsItalic ? "I" : ""),
        };
        spanStart = $"<s{string.Join(",", spanItems)}>";
        spanEnd = "<s>";
    }

    /// <summary>
    /// 色装飾文字を作成する
    /// </summary>
    private static void GetColorDecoration(TextDecoration decoration, out string colorStart, out string colorEnd)
    {
        // Only a set Foreground gives a tag, and alpha is not written. For example, R=255, G=0,
        // B=16 gives "<#ff0010>".
        if (decoration.Foreground is Color foreground)
        {
            colorStart = $"<#{foreground.R:x2}{foreground.G:x2}{foreground.B:x2}>";
            colorEnd = "<#>";
        }
        else
        {
            colorStart = string.Empty;
            colorEnd = string.Empty;
        }
    }

    /// <summary>
    /// 文字列を.exo形式の16進文字列にし、1024文字分に満たない部分を0で埋める
    /// </summary>
    public static string GetExoHexString(string text)
    {
        string exoText = "";

        if (text is null)
            text = string.Empty;

        char[] chars = text.ToCharArray();
        foreach (char character in chars)
        {
            // The two bytes come in machine byte order, and each is padded to two hex digits. On a
            // little-endian machine, 'A' becomes "4100".
            byte[] bytes = BitConverter.GetBytes(character);
            string s1 = bytes[0].ToString("x");
            string s2 = bytes[1].ToString("x");

            if (s1.Length == 1)
            {
                s1 = "0" + s1;
            }
            if (s2.Length == 1)
            {
                s2 = "0" + s2;
            }
            exoText += s1 + s2;
        }
        // Padding runs only up to 1024 characters (4096 hex digits), so longer text is not cut.
        for (int j = chars.Length; j < 1024; j++) //入らない文字数は0を入れる
        {
            exoText += "0000";
        }

        return exoText;
    }
}
