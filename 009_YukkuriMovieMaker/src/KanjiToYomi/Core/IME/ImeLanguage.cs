/*
 * Converts Japanese text into a reading string. It asks the Windows Japanese IME for a
 * morphological analysis through COM, then rewrites each analysed segment with "/" and "+"
 * separators and <NUMK ...> number tags. IMEYomi is the entry point: it cuts the input into pieces
 * of about 100 characters with the SeparatorEx extensions, passes each piece in turn to
 * ImeLanguage.GetYomiAsync and joins the results. GetYomiAsync creates, opens, closes and releases
 * its own IFELanguage object on every call, inside its own CoInitialize/CoUninitialize pair, so no
 * COM object is kept between calls.
 */
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Input.Ime;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.KanjiToYomi.Etc;
using YukkuriMovieMaker.Plugin;
using static System.StringComparison;

namespace YukkuriMovieMaker.KanjiToYomi.Core.IME
{
    public partial class ImeLanguage
    {
        /// <summary>
        /// Request and mode flags passed unchanged to every GetJMorphResult call in GetYomiAsync.
        /// </summary>
        private const uint MorphRequest = 0x00030000;
        private const uint MorphMode = 0x00000010;

        /// <summary>
        /// Resolves the class ID registered for the "MSIME.Japan" ProgID; any non-S_OK HRESULT is
        /// mapped to Guid.Empty, which CreateIFELanguage treats as "no IME available".
        /// </summary>
        private static Guid GetMSIMEJapanCLSID()
        {
            Guid clsid;
            if (PInvoke.CLSIDFromString("MSIME.Japan\0", out clsid).Value == HRESULT.S_OK)
            {
                return clsid;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when either the class lookup or CoCreateInstance fails,
        /// and GetYomiAsync then returns its input unchanged. Both in-process and local-server
        /// activation are allowed.
        /// </summary>
        private static IFELanguage? CreateIFELanguage()
        {
            var clsid = GetMSIMEJapanCLSID();
            if (clsid == Guid.Empty)
            {
                return null;
            }

            var IID_IFELanguage = new Guid("019F7152-E6DB-11D0-83C3-00C04FDDB82E");
            object ifeLang;
            if (PInvoke.CoCreateInstance(clsid, null, CLSCTX.CLSCTX_INPROC_SERVER | CLSCTX.CLSCTX_LOCAL_SERVER, IID_IFELanguage, out ifeLang).Value == HRESULT.S_OK)
            {
                return (IFELanguage)ifeLang;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns "" for null or empty input. Otherwise it asks for an analysis up to three times,
        /// each try on a more rewritten string. It then walks the returned word descriptors (WDD)
        /// and picks each segment's output by its nPos code, its text and sometimes the
        /// neighbouring descriptor. The finally block undoes the setup in reverse order.
        /// </summary>
        public static async Task<string> GetYomiAsync(string str)
        {
            return await STATask.Run(() =>
            {
                unsafe
                {
                    string? result = "";
                    IFELanguage? ifeLanguage = null;
                    MORRSLT* morrslt = null;
                    var isOpened = false;

                    if (string.IsNullOrEmpty(str))
                    {
                        return "";
                    }

                    // hrInit is kept so that CoUninitialize runs in finally only when this call's
                    // CoInitialize returned S_OK.
                    var hrInit = PInvoke.CoInitialize();
                    try
                    {
                        ifeLanguage = CreateIFELanguage();
                        if (ifeLanguage == null)
                            return str;

                        ifeLanguage.Open();
                        // Set only after Open returns, so finally calls Close only on an object
                        // that was actually opened.
                        isOpened = true;

                        // Pinning keeps the pointer passed to GetJMorphResult valid during the
                        // call; morrslt stays null when the IME produces no result.
                        fixed (char* strP = str)
                        {
                            var pstr = new PCWSTR(strP);
                            ifeLanguage.GetJMorphResult(
                                MorphRequest,
                                MorphMode,
                                pstr.Length,
                                pstr,
                                null,
                                &morrslt);

                        }

                        if (morrslt == default)
                        {
                            //予備処理
                            //読みがうまく取れない場合に置換して再度うまくいくか試す
                            Dictionary<string, string> replacer = new()
                            {
                                { "よわよわ", "ヨワヨワ" },
                                { "めめ", "メメ" },
                                { "死んどった", "死ンドッタ" },
                                { "おどろおどろ", "オドロオドロ" },
                                { "？っぽく", "？ッポク" }
                            };
                            // Replacements run over the whole string and are written back to str,
                            // so the katakana retry and the early return after three failures both
                            // see the rewritten text.
                            foreach (var (beforeText, afterText) in replacer)
                            {
                                str = str.Replace(beforeText, afterText);
                            }
                            fixed (char* strP = str)
                            {
                                var pstr = new PCWSTR(strP);
                                ifeLanguage.GetJMorphResult(
                                    MorphRequest,
                                    MorphMode,
                                    pstr.Length,
                                    pstr,
                                    null,
                                    &morrslt);

                            }
                        }
                        // Runs only when the first retry also gave nothing; the whole string is
                        // converted with Hiragana.ToKatakana and requested once more.
                        if (morrslt == default)
                        {
                            //カタカナ変換
                            str = Hiragana.ToKatakana(str);
                            fixed (char* strP = str)
                            {
                                var pstr = new PCWSTR(strP);
                                ifeLanguage.GetJMorphResult(
                                    MorphRequest,
                                    MorphMode,
                                    pstr.Length,
                                    pstr,
                                    null,
                                    &morrslt);

                            }
                        }
                        // After three empty results the possibly rewritten str is returned without
                        // any separators or tags.
                        if (morrslt == default)
                        {
                            return str;
                        }


                        // pwchOutput holds cchOutput UTF-16 characters; each WDD's wDispPos and
                        // cchDisp index into this string to give that descriptor's displayed
                        // segment.
                        var s = Marshal.PtrToStringUni(
                            (IntPtr)morrslt->pwchOutput.Value,
                            morrslt->cchOutput);

                        const string SYL = "/";
                        // With IsLessSeparation the joiner for dependent segments is empty, so
                        // they are glued to the previous word instead of being marked with "+";
                        // independent words still start with "/".
                        string OTHER = SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation ? "" : "+";

                        for (int i = 0; i < morrslt->cWDD; i++)
                        {
                            var wdd = morrslt->pWDD[i];

                            string segm = "";
                            // If the descriptor points past the end of s, or s is null, segm stays
                            // empty instead of Substring throwing.
                            if (wdd.wDispPos + wdd.cchDisp <= s?.Length)
                                segm = s.Substring(wdd.wDispPos, wdd.cchDisp);

                            // Line breaks are copied through with no separator.
                            if (segm is "\r" or "\n")
                            {
                                result += segm;
                            }
                            else if (segm is "とはいえ" or "なにはともあれ")
                            {
                                // For these two fixed phrases every は in the word is read as わ,
                                // and the word is joined with OTHER.
                                result += OTHER + segm.Replace("は", "わ");
                            }
                            else if (segm is "こんにちは" or "こんばんは" || wdd.nPos is 0 or (>= 500 and <= 506) or 650)
                            {
                                // 「は」を「わ」で返してくれない場合がある。
                                if (segm[^1] == 'は')
                                    segm = segm[0..^1] + "わ";
                                // Only the last character is checked, so a segment ending in へ
                                // ends in え in the output; the segment is then joined with OTHER.
                                if (segm[^1] == 'へ')
                                    segm = segm[0..^1] + "え";
                                result += OTHER + segm;
                            }
                            else if (wdd.nPos is >= 126 and <= 128 || StartsWithNumberRegex().IsMatch(segm))
                            {
                                // Commas between digits are dropped first, e.g. "1,000" becomes
                                // "1000", so the number tests below see plain digits.
                                segm = CommaSeparatedNumberRegex().Replace(segm, "");
                                if (NumericStringRegex().IsMatch(segm))
                                {
                                    // A purely numeric segment followed by a descriptor with nPos
                                    // 827–830 is merged with it: "1000" followed by segment X
                                    // gives <NUMK VAL=1000 COUNTER=X>, and i++ skips X so it is
                                    // not emitted again. The i + 1 < cWDD test keeps the lookahead
                                    // inside the array.
                                    if (i + 1 < morrslt->cWDD && morrslt->pWDD[i + 1].nPos is >= 827 and <= 830)
                                    {
                                        WDD wddNext = morrslt->pWDD[i + 1];
                                        string segmNext = s!.Substring(wddNext.wDispPos, wddNext.cchDisp);

                                        result += $"<NUMK VAL={segm} COUNTER={segmNext}>";
                                        i++;
                                        continue;
                                    }
                                    // Numeric tags are appended with no "/" or OTHER prefix.
                                    result += $"<NUMK VAL={segm}>";
                                }
                                else
                                {
                                    // Mixed segments are split into a head and trailing digits.
                                    // For "3つ12", EndNumbersRegex finds "12" and headText becomes
                                    // "3つ", which turns into <NUMK VAL=3 COUNTER=つ>; "12" then
                                    // becomes <NUMK VAL=12>. Text the regexes do not match is kept
                                    // as it is.
                                    var headText = segm;
                                    var tailNumber = "";
                                    if (EndNumbersRegex().IsMatch(segm))
                                    {
                                        tailNumber = EndNumbersRegex().Match(segm).Value;
                                        headText = Regex.Replace(segm, $"{tailNumber}$", "");
                                    }
                                    result += NumericStringAndKetaRegex().Replace(headText, "<NUMK VAL=$1 COUNTER=$3>");
                                    if (!string.IsNullOrEmpty(tailNumber))
                                        result += NumericStringPartRegex().Replace(tailNumber, "<NUMK VAL=$1>");

                                }
                            }
                            else if (wdd.nPos is >= 800 and <= 838)
                            {
                                // Segments coded 800–838 that were not caught by the numeric
                                // branch are joined to the previous word with OTHER.
                                result += OTHER + segm;
                            }
                            else if (0 < i && morrslt->pWDD[i - 1].nPos is >= 700 and <= 715)
                            {
                                // A segment directly after one coded 700–715 is also joined with
                                // OTHER; the 0 < i test keeps the index in range.
                                result += OTHER + segm;
                            }
                            //助詞はほかを先に取るためにOtherより上
                            else if (wdd.nPos is >= 907 and <= 908 or 905)
                            {
                                // Codes 905, 907 and 908 are appended with no separator at all,
                                // even when IsLessSeparation is off.
                                result += segm;
                            }
                            else
                            {
                                // Every other segment starts a new word marked with "/".
                                result += SYL + segm;
                            }
                        }


                        // A "/" that would open the next line is moved in front of the line break,
                        // so "A\r\n/B" becomes "A/\r\nB".
                        result = result.Replace("\r\n/", "/\r\n");
                        return result;
                    }
                    finally
                    {
                        // The result block is allocated by the IME call and is freed here with
                        // CoTaskMemFree, also when an exception ended the walk early.
                        if (morrslt != null)
                        {
                            PInvoke.CoTaskMemFree(morrslt);
                            morrslt = null;
                        }

                        if (ifeLanguage != null)
                        {
                            if (isOpened)
                            {
                                ifeLanguage.Close();
                            }
                            // ReleaseComObject drops the runtime wrapper's reference at once
                            // instead of waiting for garbage collection.
                            Marshal.ReleaseComObject(ifeLanguage);
                            ifeLanguage = null;
                        }

                        if (hrInit == HRESULT.S_OK)
                        {
                            PInvoke.CoUninitialize();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Trailing run of digits, used to split "3つ12" into "3つ" and "12".
        /// </summary>
        [GeneratedRegex(@"\d+$")]
        private static partial Regex EndNumbersRegex();
        [GeneratedRegex(@"^[0-9]")]
        private static partial Regex StartsWithNumberRegex();
        /// <summary>
        /// Matches a comma only between two digits, so "1,000" loses it but "a, 1" keeps it.
        /// </summary>
        [GeneratedRegex(@"(?<=[0-9]),(?=[0-9])")]
        private static partial Regex CommaSeparatedNumberRegex();
        /// <summary>
        /// Whole string is digits with optional dot groups, e.g. "3.14" or "1.2.3".
        /// </summary>
        [GeneratedRegex(@"^[0-9]+(\.[0-9]+)*$")]
        private static partial Regex NumericStringRegex();
        /// <summary>
        /// Group 1 is the number and group 3 the run of hiragana or katakana that follows it.
        /// </summary>
        [GeneratedRegex(@"([0-9]+(\.[0-9]+)*)([\p{IsHiragana}\p{IsKatakana}]+)")]
        private static partial Regex NumericStringAndKetaRegex();
        [GeneratedRegex(@"([0-9]+(\.[0-9]+)*)")]
        private static partial Regex NumericStringPartRegex();
    }

    /// <summary>
    /// Dispose only sets a flag; the IME objects are created and released inside each GetYomiAsync
    /// call.
    /// </summary>
    class IMEYomi : IKanjiToYomiCore, IDisposable
    {
        /// <summary>
        /// Pieces are converted one after another, not in parallel, and their readings are joined
        /// in order; half-width "､" and "｡" in the result are then replaced by the full-width "、"
        /// and "。".
        /// </summary>
        public async Task<string> ConvertAsync(string text)
        {
            var result = "";

            foreach (var item in GetTexts(text))
            {
                result += await ImeLanguage.GetYomiAsync(item);
            }

            return result.Replace("､", "、").Replace("｡", "。");
        }

        /// <summary>
        /// Each stage splits only pieces that are still 100 characters or longer. Sentence ends are
        /// tried first, then commas, periods, spaces and line breaks. The last stage cuts whatever
        /// is left into fixed 100-character chunks. The sequence is lazy and runs when ConvertAsync
        /// enumerates it.
        /// </summary>
        private static IEnumerable<string> GetTexts(string text)
        {
            return new[] { text }
                .SplitIfOver100('。')
                .SplitIfOver100('、')
                .SplitIfOver100('.')
                .SplitIfOver100(',')
                .SplitIfOver100('　')
                .SplitIfOver100(' ')
                .SplitIfOver100('\n')
                .SplitIfOver100()
            ;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    static class SeparatorEx
    {
        const int limit = 100;
        /// <summary>
        /// A text is cut only at occurrences of separator, and the separator stays at the end of
        /// the piece before the cut. A text with no separator, or the tail after the last cut, can
        /// still be longer than limit and is left for the next stage.
        /// </summary>
        public static IEnumerable<string> SplitIfOver100(this IEnumerable<string> texts, char separator)
        {
            foreach (var text in texts)
            {
                if (text.Length < limit)
                {
                    yield return text;
                    continue;
                }

                var indexes = text.AllIndexOf(separator.ToString()).TrimByInterval(limit);

                foreach (var t in text.SubstringByArray(indexes))
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// Cuts a long text into consecutive slices of limit characters; a 250-character text gives
        /// 0..100, 100..200 and 200..250.
        /// </summary>
        public static IEnumerable<string> SplitIfOver100(this IEnumerable<string> texts)
        {
            foreach (var text in texts)
            {
                if (text.Length <= limit)
                {
                    yield return text;
                    continue;
                }

                for (var i = 0; i < text.Length / limit + 1; i++)
                {
                    yield return text[(i * limit)..(i * limit + limit <= text.Length ? i * limit + limit : text.Length)];
                }
            }
        }

        /// <summary>
        /// Yields every position of separator using ordinal comparison; each search starts one past
        /// the previous hit.
        /// </summary>
        static IEnumerable<int> AllIndexOf(this string target, string separator)
        {
            var current = 0;
            while (true)
            {
                var i = target.IndexOf(separator, current, Ordinal);
                if (i < 0)
                    yield break;
                current = i + 1;
                yield return i;
            }
        }
        /// <summary>
        /// Yields the last index seen before the gap from the previous cut exceeds interval. With
        /// separators at 40, 90, 130 and 170 and an interval of 100: 130 is more than 100 past 0,
        /// so 90 is yielded and becomes the new reference; 170 is only 80 past 90, so nothing more
        /// is cut.
        /// </summary>
        static IEnumerable<int> TrimByInterval(this IEnumerable<int> target, int interval)
        {
            var current = 0;
            var previous = 0;
            foreach (var value in target)
            {
                if (interval < value - current)
                {
                    current = previous;
                    yield return current;
                }
                previous = value;
            }
        }

        /// <summary>
        /// Each index ends a piece inclusively: with cut 90 the pieces are text[0..91] and
        /// text[91..]. The remainder is always yielded, even when it is empty.
        /// </summary>
        static IEnumerable<string> SubstringByArray(this string text, IEnumerable<int> separators)
        {
            var separatorArray = separators.ToArray();

            var start = 0;

            for (var i = 0; i < separatorArray.Length; i++)
            {
                yield return text[start..(separatorArray[i] + 1)];
                start = separatorArray[i] + 1;
            }
            yield return text[start..];
        }
    }
}
