/*
 * Brings katakana to one form: Normalize folds runs of half-width katakana to full width, and
 * ToHiragana shifts full-width katakana down to hiragana.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.KanjiToYomi.Etc
{
    internal static partial class Katakana
    {
        /// <summary>
        /// 半角カタカナを全角カタカナにする（濁点・半濁点は前の文字と合わせる）
        /// </summary>
        public static string Normalize(string text)
        {
            // FormKC joins a half-width voicing mark with the kana before it, so ｶﾞ becomes ガ.
            return HalfWidthKatakanaRegex().Replace(text, m => m.Value.Normalize(NormalizationForm.FormKC));
        }

        /// <summary>
        /// カタカナをひらがなにする
        /// </summary>
        public static string ToHiragana(string text)
        {
            var builder = new StringBuilder(text.Length);
            // ー lies outside ァ..ヶ and is kept as it is.
            foreach (var c in text)
                builder.Append(c is >= 'ァ' and <= 'ヶ' ? (char)(c - 0x60) : c);
            return builder.ToString();
        }

        [GeneratedRegex("[\uFF61-\uFF9F]+")]
        private static partial Regex HalfWidthKatakanaRegex();
    }
}
