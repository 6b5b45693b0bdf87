/*
 * Rewrites text while keeping a list of decoration ranges (Start and Length) aligned with it.
 * ApplyAsterisk runs the enabled word-set replacements from the user dictionary settings. For each
 * match it shifts or stretches decorations by the change in length, then drops empty ranges and
 * trims overlaps. ApplyNormalize NFC-normalizes the text one piece at a time, gaps and decorated
 * spans alike, and moves later decorations by each piece's change in length. SafeNormalize backs
 * both paths by removing invalid surrogates, and the last two methods remove trailing letter
 * spacing at line ends in a DirectWrite layout.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Player.Video.Items
{
    internal class TextHelper
    {
        public static (string mappedText, ImmutableList<TextDecoration> mappedDecorations) ApplyAsterisk(string text, ImmutableList<TextDecoration> decorations)
        {
            if (SettingsBase<KanjiToYomi.UserDictionary>.Default.AsteriskWordSets.IsEmpty)
            {
                return (text, decorations);
            }

            // With no decorations there are no offsets to track, so each word set's own Convert
            // rewrites the text directly.
            if (decorations.IsEmpty)
            {
                foreach (var wordSet in SettingsBase<KanjiToYomi.UserDictionary>.Default.AsteriskWordSets)
                {
                    if (wordSet.IsEnabled && !string.IsNullOrEmpty(wordSet.From))
                    {
                        text = wordSet.Convert(text);
                    }
                }

                return (text, decorations);
            }

            var mapped = text;

            var resultDecoration = decorations.ToList();
            foreach (var wordSet in SettingsBase<KanjiToYomi.UserDictionary>.Default.AsteriskWordSets.Where(x => x.IsEnabled && !string.IsNullOrEmpty(x.From)))
            {
                // A non-regex From is escaped so that it matches literally.
                var pattern = wordSet.IsRegex ? wordSet.From : Regex.Escape(wordSet.From);
                var toFormat = wordSet.To ?? string.Empty;

                try
                {
                    var matches = Regex.Matches(mapped, pattern, RegexOptions.IgnoreCase);
                    // x.Index refers to the string before this Replace call, but decorations have
                    // already been moved by earlier matches. start + matchOffset is the position
                    // in their current coordinates. For example, if "ab" becomes "abcd" at index
                    // 0, the offset becomes 2, and a later match at index 5 is treated as 7.
                    var matchOffset = 0;
                    mapped = Regex.Replace(mapped, pattern, x =>
                    {
                        var start = x.Index;
                        var length = x.Length;
                        var to = toFormat;
                        if (wordSet.IsRegex)
                        {
                            // Expands $n and ${name} group references and $& in the target by
                            // hand, because the replacement comes from this evaluator rather than
                            // a replacement pattern.
                            for (var i = 0; i < x.Groups.Count; i++)
                            {
                                var g = x.Groups[i];
                                to = to.Replace($"${i}", g.Value).Replace("${" + g.Name + "}", g.Value);
                            }

                            to = to.Replace("$&", x.Value);
                        }
                        var addingLength = to.Length - length;

                        for (int i = 0; i < resultDecoration.Count; i++)
                        {
                            // A match that starts inside a decoration stretches it, and a match
                            // before a decoration shifts it. For a decoration at Start 3, Length 4
                            // and a 2-char match at 5 replaced by 5 chars, addingLength is 3 and
                            // Length becomes 7. A decoration at Start 10 moves to 13.
                            if (resultDecoration[i].Start <= start + matchOffset && start + matchOffset < resultDecoration[i].Start + resultDecoration[i].Length)
                            {
                                resultDecoration[i] = resultDecoration[i] with { Length = resultDecoration[i].Length + addingLength };
                            }
                            else if (start + matchOffset < resultDecoration[i].Start)
                            {
                                resultDecoration[i] = resultDecoration[i] with { Start = resultDecoration[i].Start + addingLength };
                            }
                        }

                        matchOffset += addingLength;

                        return to;
                    }, wordSet.IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
                }
                catch
                {
                    // ignore
                }
            }

            // 修飾をすべて反映し終えたら、残った修飾を後処理する
            bool isLoopRequired;
            // Repeats until a pass changes nothing. Ranges with Length 0 or less are removed. When
            // a decoration starts before its list neighbour ends, its start moves to that end and
            // it is shortened. For a at 0 with Length 5 and b at 3 with Length 4, aEnd is 2, so b
            // becomes Start 5, Length 2. A b shortened to 0 or less is removed on the next pass.
            do
            {
                isLoopRequired = false;
                for (int i = 0; i < resultDecoration.Count; i++)
                {
                    if (resultDecoration[i].Length <= 0)
                    {
                        resultDecoration.RemoveAt(i--);
                        isLoopRequired = true;
                    }
                }

                for (int i = 0; i < resultDecoration.Count - 1; i++)
                {
                    var a = resultDecoration[i];
                    var b = resultDecoration[i + 1];
                    if (b.Start < a.Start + a.Length)
                    {
                        var aEnd = a.Start + a.Length - b.Start;
                        b = b with
                        {
                            Start = b.Start + aEnd,
                            Length = b.Length - aEnd,
                        };
                        resultDecoration[i + 1] = b;

                        isLoopRequired = true;
                    }
                }
            } while (isLoopRequired);

            return (mapped, ImmutableList.Create(resultDecoration.ToArray()));
        }

        /// <summary>
        /// "\r\n" comes first so that Split takes a CRLF as one break rather than two.
        /// </summary>
        internal static readonly string[] lineBreakTexts = ["\r\n", "\r", "\n"];
        public static (string mappedText, ImmutableList<TextDecoration> mappedDecorations) ApplyNormalize(string text, ImmutableList<TextDecoration> decorations, bool isTrimEndSpace)
        {
            // Without decorations the whole text is normalized at once. Trimming rejoins the lines
            // with Environment.NewLine, so the line-break style can change.
            if (string.IsNullOrEmpty(text) || decorations.IsEmpty)
            {
                var normalized = SafeNormalize(text, NormalizationForm.FormC);
                if (string.IsNullOrEmpty(normalized) || !isTrimEndSpace)
                {
                    return (normalized, decorations);
                }

                // テキスト全体の右端の空白を削除
                var results = normalized.Split(lineBreakTexts, StringSplitOptions.None).Select(x => x.TrimEnd());
                return (string.Join(Environment.NewLine, results), decorations);
            }

            var mapped = string.Empty;

            var resultDecoration = decorations.ToList();

            // Index in the original text up to which text has already been copied into mapped.
            var readCount = 0;
            for (int i = 0; i < decorations.Count; i++)
            {
                var d = decorations[i];
                var nextDecoration = i + 1 < decorations.Count ? decorations[i + 1] : null;

                // Clamping makes a decoration past the end of the text produce an empty range,
                // which the final filter drops.
                var decorationStart = Math.Min(d.Start, text.Length);
                var decorationLength = Math.Min(d.Start + d.Length, text.Length) - decorationStart;

                if (readCount < decorationStart)
                {
                    var gapText = SafeNormalize(text[readCount..decorationStart], NormalizationForm.FormC);
                    mapped += gapText;
                    // Normalizing the gap can change its length, so this decoration and all later
                    // ones move by the difference. For example, 3 gap chars that become 2 give
                    // gapDiff -1.
                    var gapDiff = gapText.Length - (decorationStart - readCount);
                    for (int j = i; j < resultDecoration.Count; j++)
                    {
                        resultDecoration[j] = resultDecoration[j] with { Start = resultDecoration[j].Start + gapDiff };
                    }
                }

                // Decorationそのもの
                readCount = decorationStart + decorationLength;
                var decoratedText = text.Substring(decorationStart, decorationLength);
                decoratedText = SafeNormalize(decoratedText, NormalizationForm.FormC);

                // 次の修飾が改行の場合は末尾の空白を削除
                if (!d.IsLineBreak && nextDecoration != default && nextDecoration.IsLineBreak && isTrimEndSpace)
                {
                    decoratedText = decoratedText.TrimEnd();
                }

                mapped += decoratedText;

                if (decoratedText.Length != resultDecoration[i].Length)
                {
                    resultDecoration[i] = resultDecoration[i] with { Length = decoratedText.Length };

                    // 長さが変化した分だけ後続の修飾の位置がズレるため書き換える
                    var addingLength = decoratedText.Length - d.Length;
                    for (int j = i + 1; j < resultDecoration.Count; j++)
                    {
                        var n = resultDecoration[j];
                        n = n with { Start = n.Start + addingLength };
                        resultDecoration[j] = n;
                    }
                }
            }

            // 最後の修飾以降
            if (readCount < text.Length)
            {
                mapped += SafeNormalize(text[readCount..], NormalizationForm.FormC);
            }

            // Decorations emptied by clamping, trimming or normalization are left out.
            return (mapped, ImmutableList.Create(resultDecoration.Where(x => x.Length > 0).ToArray()));
        }

        private static string SafeNormalize(string text, NormalizationForm form)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            static string SafeNormalizeCore(string text, NormalizationForm form)
            {
                // 無効なサロゲート文字の除去
                var encoding = new UnicodeEncoding(false, false, false);
                var escaped = encoding.GetString(encoding.GetBytes(text));
                return escaped.Normalize(form).Replace("�", "");
            }

            // 文字列に制御文字やサロゲートペアが含まれていない場合はそのまま正規化する
            if (text.All(x => !char.IsControl(x) && !char.IsSurrogate(x) && x != '\uFFFE' && x != '\uFFFF'))
            {
                try
                {
                    return text.Normalize(form);
                }
                catch
                {
                    return SafeNormalizeCore(text, form);
                }
            }
            else
            {
                return SafeNormalizeCore(text, form);
            }
        }

        /// <summary>
        /// Start positions of the CRLF line breaks in the text. The layout text
        /// (TextLayoutDescription.FixedText) has a zero-width space before each of them, so a
        /// position in this text moves by one in the layout for every break before it.
        /// </summary>
        public static List<int> CollectLineBreakPositions(string text)
        {
            var positions = new List<int>();
            // Each search resumes after the CRLF just found. A lone CR or LF is not collected.
            for (var i = text.IndexOf("\r\n", StringComparison.Ordinal); i >= 0; i = text.IndexOf("\r\n", i + 2, StringComparison.Ordinal))
                positions.Add(i);
            return positions;
        }

        /// <summary>
        /// Takes the trailing letter spacing off the last character of every line (before each
        /// CRLF and at the end of the text, skipping the zero-width spaces placed there), so the
        /// spacing does not widen the line on its right edge.
        /// </summary>
        public static void ApplyZeroTrailingAtLineEnds(Vortice.DirectWrite.IDWriteTextLayout1 layout, string text)
        {
            var lineEnds = CollectLineBreakPositions(text);
            // The end of the text counts as the final line end.
            lineEnds.Add(text.Length);
            foreach (var end in lineEnds)
            {
                var last = end - 1;
                // Steps back over the zero-width spaces placed before each break to reach the last
                // visible character.
                while (last >= 0 && text[last] == '\u200B')
                    last--;
                // Empty lines have no character to adjust.
                if (last < 0 || text[last] is '\r' or '\n')
                    continue;
                layout.SetCharacterSpacing(0, 0, 0, new Vortice.DirectWrite.TextRange(last, end - last));
            }
        }
    }
}
