/*
 * Orders strings naturally by splitting each into alternating digit and non-digit runs and
 * comparing them pair by pair. Two runs that both parse as unsigned 64-bit integers compare by
 * value; any other pair compares under ja-JP culture rules, ignoring case, width and kana type.
 * The first unequal pair decides, and a string that runs out of runs first sorts earlier.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace YukkuriMovieMaker.Commons
{
    public class NaturalComparer : IComparer<string>
    {
        /// <summary>
        /// Returns true where a digit meets a non-digit or the reverse; only ASCII 0–9 count as
        /// digits.
        /// </summary>
        private static readonly Func<char, char, bool> NumberCharBorder = (p, n) =>
        {
            if ('0' <= p && p <= '9' && !('0' <= n && n <= '9')) return true;
            else if (!('0' <= p && p <= '9') && '0' <= n && n <= '9') return true;
            else return false;
        };
        public int Compare(string? x, string? y)
        {
            CultureInfo JA = new("ja-jp");

            // A null string yields no runs, so it sorts before any non-null string, even "", and
            // equal to another null.
            using (IEnumerator<string> Pe = x?.SplitBy(NumberCharBorder).GetEnumerator() ?? Enumerable.Empty<string>().GetEnumerator())
            using (IEnumerator<string> Ne = y?.SplitBy(NumberCharBorder).GetEnumerator() ?? Enumerable.Empty<string>().GetEnumerator())
                while (true)
                {
                    var PN = Pe.MoveNext();
                    var NN = Ne.MoveNext();
                    if (PN && NN is false) return 1;
                    else if (PN is false && NN is false) return 0;
                    else if (PN is false && NN) return -1;

                    // For example, with "file10" and "file9" the runs "file" tie, then 10 > 9
                    // numerically, so file9 sorts first; "007" and "7" compare equal here.
                    var R =
                        (UInt64.TryParse(Pe.Current,out UInt64 Pn) && UInt64.TryParse(Ne.Current,out UInt64 Nn)) ?
                        Comparer<UInt64>.Default.Compare(Pn,Nn) :
                        JA.CompareInfo.Compare(
                            Pe.Current, Ne.Current,
                            CompareOptions.IgnoreKanaType |
                            CompareOptions.IgnoreWidth |
                            CompareOptions.IgnoreCase);

                    if (R is not 0) return R;
                }
        }
    }
    static class StringEx
    {
        /// <summary>
        /// Cuts Source after each index where BorderSelector is true; it always yields at least one
        /// piece, the empty string for empty input.
        /// </summary>
        internal static IEnumerable<string> SplitBy(this string Source, Func<char, char, bool> BorderSelector)
        {
            int Current = 0;
            for (int i = 0; i < Source.Length - 1; i++)
            {
                if (BorderSelector(Source[i], Source[i + 1]))
                {
                    yield return Source[Current..(i + 1)];
                    Current = i + 1;
                }
            }
            yield return Source[Current..];

        }
    }
}
