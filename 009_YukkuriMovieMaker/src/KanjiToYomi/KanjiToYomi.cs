/*
 * Converts text into reading strings for speech, through a lazily created shared instance.
 * ConvertAsync first makes sure a core converter matching the core type in the current settings
 * exists, disposing and replacing the old one whenever that setting has changed. It then picks a
 * format-specific converter and hands it the core converter, the text, the trace and the token.
 * Format converters are created on first use and kept for later calls. The English converter sends
 * only the non-ASCII runs of the text through the core converter and keeps its dictionary to
 * entries with ASCII readings.
 */
using System.Text;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.KanjiToYomi.Core;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.KanjiToYomi
{
    internal class KanjiToYomi : IDisposable
    {
        /// <summary>
        /// Guards only the creation of the shared instance, not the conversions that run on it.
        /// </summary>
        private static readonly Lock key = new();
        private static KanjiToYomi? current = null;

        public static KanjiToYomi Current
        {
            get
            {
                using (key.EnterScope())
                {
                    // The first caller creates the instance inside the lock, so concurrent first
                    // reads all get the same object.
                    return current ??= new KanjiToYomi();
                }
            }
        }
        private KanjiToYomiBase? ATKanjiToYomi;
        private KanjiToYomiBase? ATLiteKanjiToYomi;
        private KanjiToYomiBase? SAPIJaKanjiToYomi;
        private KanjiToYomiBase? SAPIEnKanjiToYomi;
        private IKanjiToYomiCore? coreConverter;

        /// <summary>
        /// Compared with the settings on every call, so a change of core type in the settings takes
        /// effect on the next conversion.
        /// </summary>
        private KanjiToYomiCoreType coreConverterType = KanjiToYomiCoreType.MeCabIPADic;

        private KanjiToYomi()
        {
        }

        public async Task<string> ConvertAsync(SupportedTextFormat format, string text, ConversionTrace? trace = null, CancellationToken cancellationToken = default)
        {
            // Null and empty input come back unchanged, and no core converter is created for them.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (coreConverter == null || coreConverterType != KanjiToYomiCoreSettings.Default.CoreType)
            {
                // The old core converter is disposed before its replacement is created, so two
                // cores are never held at once.
                coreConverter?.Dispose();
                coreConverterType = KanjiToYomiCoreSettings.Default.CoreType;
                coreConverter = KanjiToYomiCoreFactory.Create(coreConverterType);
            }

            // Both Kana and Yukkuri share one cached converter, both Lite formats share another,
            // and any format not listed falls back to the Japanese SAPI converter.
            var converter = format switch
            {
                SupportedTextFormat.Kana or SupportedTextFormat.Yukkuri => ATKanjiToYomi ??= new ATKanjiToYomi(),
                SupportedTextFormat.KanaLite or SupportedTextFormat.YukkuriLite => ATLiteKanjiToYomi ??= new ATLiteKanjiToYomi(),
                SupportedTextFormat.English => SAPIEnKanjiToYomi ??= new SAPIEnKanjiToYomi(),
                SupportedTextFormat.Japanese => SAPIJaKanjiToYomi ??= new SAPIJaKanjiToYomi(),
                _ => SAPIJaKanjiToYomi ??= new SAPIJaKanjiToYomi()
            };

            return await converter.ConvertAsync(coreConverter, text, trace, cancellationToken);
        }

        #region IDisposable Support

        private bool disposedValue;

        /// <summary>
        /// Only the core converter is released here; the cached format converters are left as they
        /// are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                coreConverter?.Dispose();
                coreConverter = null;
                disposedValue = true;
            }
        }

        ~KanjiToYomi()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    internal partial class SAPIEnKanjiToYomi : KanjiToYomiBase
    {
        public SAPIEnKanjiToYomi()
        {
        }

        /// <summary>
        /// Copies each ASCII run as it is and replaces each run of non-ASCII characters with the
        /// core converter's output, keeping their order; for example "abc" + X + "def" becomes
        /// "abc" + convert(X) + "def".
        /// </summary>
        protected override async Task<string> ConvertCoreAsync(IKanjiToYomiCore converter, string text)
        {
            var regex = NonAsciiRegex();
            var match = regex.Match(text);
            if (!match.Success)
            {
                return text;
            }
            var builder = new StringBuilder();
            // NonAsciiRegex is built without the right-to-left option, so the forward branch is
            // the one that runs for it.
            if (!regex.RightToLeft)
            {
                var last = 0;
                do
                {
                    if (last != match.Index)
                    {
                        // Copies the ASCII gap between the end of the previous match and the start
                        // of this one.
                        builder.Append(text, last, match.Index - last);
                    }
                    last = match.Index + match.Length;
                    builder.Append(await converter.ConvertAsync(match.Value));
                    match = match.NextMatch();
                } while (match.Success);

                // Appends any ASCII tail after the last match.
                if (last < text.Length)
                {
                    builder.Append(text, last, text.Length - last);
                }
            }
            else
            {
                // Here matches arrive from the end of the text, so pieces are gathered back to
                // front and reversed when appended.
                var tmp = new List<string>();
                var last = text.Length;
                do
                {
                    if (last != match.Index + match.Length)
                    {
                        tmp.Add(text[(match.Index + match.Length)..last]);
                    }
                    last = match.Index;
                    tmp.Add(await converter.ConvertAsync(match.Value));
                    match = match.NextMatch();
                } while (match.Success);

                if (last > 0)
                {
                    tmp.Add(text[..last]);
                }
                for (var i = tmp.Count - 1; i >= 0; i--)
                {
                    builder.Append(tmp[i]);
                }
            }
            return builder.ToString();
        }

        protected override string ApplyFirstNormalize(string text)
        {
            text = Etc.Katakana.Normalize(text);
            text = Etc.Alphabet.Normalize(text);
            text = Etc.Number.Normalize(text);
            return text;
        }

        protected override string ApplyMiddleNormalize(string text)
        {
            return text;
        }

        /// <summary>
        /// The marks are stripped first, and katakana is turned into hiragana before the
        /// hiragana-to-alphabet step, so katakana output also reaches that step.
        /// </summary>
        protected override string ApplyFinalNormalize(string text)
        {
            text = Etc.ATFormat.RemoveSemicolon(text);
            text = Etc.ATFormat.RemoveKugiri(text);
            text = Etc.ATFormat.RemoveNumberTag(text);
            text = Etc.ATFormat.RemoveMuseiKigou(text);
            text = Etc.Katakana.ToHiragana(text);
            text = Etc.Hiragana.ToAlphabet(text);
            return text;
        }

        protected override string ApplyDictionary(string text, IEnumerable<WordSet> dictionary)
        {
            const string asciiPattern = @"^[\x00-\x7F]+$";
            // Keeps an entry only if its replacement is blank or made entirely of ASCII
            // characters, so dictionary output cannot bring non-ASCII text into English readings.
            return base.ApplyDictionary(text, dictionary.Where(x => string.IsNullOrWhiteSpace(x.To) || Regex.IsMatch(x.To, asciiPattern)));
        }
        [GeneratedRegex(@"[^\x00-\x7F]+")]
        private static partial Regex NonAsciiRegex();
    }
}
