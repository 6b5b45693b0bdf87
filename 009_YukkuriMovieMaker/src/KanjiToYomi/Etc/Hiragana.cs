/*
 * Converts hiragana to katakana by shifting code points, and to romaji through a table built once.
 * ToAlphabet scans left to right, tries a two-character entry before a single one, and carries a
 * small tsu forward as a flag that doubles the next consonant.
 */
using System.Collections.Generic;
using System.Text;

namespace YukkuriMovieMaker.KanjiToYomi.Etc
{
    internal static class Hiragana
    {
        /// <summary>
        /// Keys are one kana or a kana followed by a small kana; filled once by the static
        /// initializer.
        /// </summary>
        static readonly Dictionary<string, string> romaji = Build();

        static Dictionary<string, string> Build()
        {
            var table = new Dictionary<string, string>();
            // Pairs the i-th kana with the i-th romaji, so each call needs as many strings as
            // kana.
            void Row(string kana, params string[] roma)
            {
                for (var i = 0; i < kana.Length; i++)
                    table[kana[i].ToString()] = roma[i];
            }
            Row("あいうえお", "a", "i", "u", "e", "o");
            Row("かきくけこ", "ka", "ki", "ku", "ke", "ko");
            Row("がぎぐげご", "ga", "gi", "gu", "ge", "go");
            Row("さしすせそ", "sa", "shi", "su", "se", "so");
            Row("ざじずぜぞ", "za", "ji", "zu", "ze", "zo");
            Row("たちつてと", "ta", "chi", "tsu", "te", "to");
            Row("だぢづでど", "da", "ji", "zu", "de", "do");
            Row("なにぬねの", "na", "ni", "nu", "ne", "no");
            Row("はひふへほ", "ha", "hi", "fu", "he", "ho");
            Row("ばびぶべぼ", "ba", "bi", "bu", "be", "bo");
            Row("ぱぴぷぺぽ", "pa", "pi", "pu", "pe", "po");
            Row("まみむめも", "ma", "mi", "mu", "me", "mo");
            Row("やゆよ", "ya", "yu", "yo");
            Row("らりるれろ", "ra", "ri", "ru", "re", "ro");
            Row("わゐゑをん", "wa", "i", "e", "o", "n");
            Row("ぁぃぅぇぉゃゅょゎゔ", "a", "i", "u", "e", "o", "ya", "yu", "yo", "wa", "vu");
            // Palatal combinations of a kana and a small ya, yu or yo, e.g. き+ゃ → "kya".
            foreach (var (kana, head) in new[] { ("き", "ky"), ("ぎ", "gy"), ("し", "sh"), ("じ", "j"), ("ち", "ch"), ("ぢ", "j"), ("に", "ny"), ("ひ", "hy"), ("び", "by"), ("ぴ", "py"), ("み", "my"), ("り", "ry") })
            {
                table[kana + "ゃ"] = head + "a";
                table[kana + "ゅ"] = head + "u";
                table[kana + "ょ"] = head + "o";
            }
            // Combinations with a small vowel, e.g. ふ+ぁ → "fa", て+ぃ → "ti".
            foreach (var (kana, head) in new[] { ("ふ", "f"), ("ゔ", "v"), ("う", "w"), ("て", "t"), ("で", "d") })
            {
                table[kana + "ぁ"] = head + "a";
                table[kana + "ぃ"] = head + "i";
                table[kana + "ぇ"] = head + "e";
                table[kana + "ぉ"] = head + "o";
            }
            // Entries the two loops above do not produce.
            table["しぇ"] = "she";
            table["じぇ"] = "je";
            table["ちぇ"] = "che";
            table["とぅ"] = "tu";
            table["どぅ"] = "du";
            return table;
        }

        /// <summary>
        /// ひらがなをカタカナにする
        /// </summary>
        public static string ToKatakana(string text)
        {
            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
                builder.Append(c is >= 'ぁ' and <= 'ゖ' ? (char)(c + 0x60) : c);
            return builder.ToString();
        }

        /// <summary>
        /// ひらがなをローマ字にする（っは次の子音を重ね、ーは前の母音を伸ばす）
        /// </summary>
        public static string ToAlphabet(string text)
        {
            var builder = new StringBuilder(text.Length * 2);
            // Set by っ and cleared once the next character has been written.
            var doubleNext = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == 'っ')
                {
                    doubleNext = true;
                    continue;
                }
                if (c == 'ー')
                {
                    // ー repeats the last vowel written (らーめん → "raamen"); at the start or after a
                    // consonant such as the n of ん it is dropped.
                    if (builder.Length > 0 && "aiueo".Contains(builder[^1]))
                        builder.Append(builder[^1]);
                    continue;
                }
                string? roma = null;
                // Two-character keys are tried first, so きゃ gives "kya" and not "ki" plus "ya";
                // i++ skips the small kana consumed.
                if (i + 1 < text.Length && romaji.TryGetValue(text.Substring(i, 2), out var pair))
                {
                    roma = pair;
                    i++;
                }
                else if (romaji.TryGetValue(c.ToString(), out var single))
                {
                    roma = single;
                }
                if (roma is null)
                {
                    // A character with no entry is kept as it is, preceded by "tsu" when a っ came
                    // before it.
                    if (doubleNext)
                        builder.Append("tsu");
                    builder.Append(c);
                }
                else
                {
                    if (doubleNext)
                        builder.Append(roma.StartsWith("ch") ? 't' : roma[0]);
                    builder.Append(roma);
                }
                doubleNext = false;
            }
            // A trailing っ has nothing to double and is written as "tsu".
            if (doubleNext)
                builder.Append("tsu");
            return builder.ToString();
        }
    }
}
