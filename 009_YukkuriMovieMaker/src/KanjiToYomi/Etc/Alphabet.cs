/*
 * Turns Latin letters into hiragana readings: Normalize folds full-width letters to ASCII,
 * ToHiraganaOnlyUpperText spells all-capital words letter by letter, and ToHiraganaPhonics reads
 * each remaining letter run through PhonicsRules. Both regexes match only ASCII letters, so
 * Normalize must run first.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.KanjiToYomi.Etc
{
    internal static partial class Alphabet
    {
        /// <summary>
        /// Indexed by c - 'A', so entry 0 is A and entry 25 is Z.
        /// </summary>
        static readonly string[] letterNames =
        [
            "えー", "びー", "しー", "でぃー", "いー", "えふ", "じー", "えいち", "あい", "じぇー", "けー", "える", "えむ",
            "えぬ", "おー", "ぴー", "きゅー", "あーる", "えす", "てぃー", "ゆー", "ぶい", "だぶりゅー", "えっくす", "わい", "ぜっと",
        ];

        /// <summary>
        /// 全角英字を半角英字にする
        /// </summary>
        public static string Normalize(string text)
        {
            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                // Full-width letters run in the same order as ASCII, so the offset from 'Ａ' maps Ｂ
                // to B; other characters pass through.
                builder.Append(c switch
                {
                    >= 'Ａ' and <= 'Ｚ' => (char)(c - 'Ａ' + 'A'),
                    >= 'ａ' and <= 'ｚ' => (char)(c - 'ａ' + 'a'),
                    _ => c,
                });
            }
            return builder.ToString();
        }

        /// <summary>
        /// 大文字だけの英単語（略語）を一文字ずつ読む。例）YMM → わいえむえむ
        /// </summary>
        public static string ToHiraganaOnlyUpperText(string text)
        {
            return UpperWordRegex().Replace(text, m =>
            {
                var builder = new StringBuilder();
                foreach (var c in m.Value)
                    builder.Append(letterNames[c - 'A']);
                return builder.ToString();
            });
        }

        /// <summary>
        /// 残りの英単語をフォニックスの規則で読む
        /// </summary>
        public static string ToHiraganaPhonics(string text)
        {
            return WordRegex().Replace(text, m => PhonicsRules.PhonicsRules.ApplyRules(m.Value.ToLowerInvariant()));
        }

        /// <summary>
        /// The lookarounds reject capitals touching other letters, so "YMM" matches but the "A" of
        /// "Apple" does not.
        /// </summary>
        [GeneratedRegex("(?<![A-Za-z])[A-Z]+(?![A-Za-z])")]
        private static partial Regex UpperWordRegex();

        [GeneratedRegex("[A-Za-z]+")]
        private static partial Regex WordRegex();
    }
}
