/*
 * Folds full-width digits ０ to ９ into ASCII digits by their offset from '０', keeping every other
 * character, so "１２a" becomes "12a".
 */
using System.Text;

namespace YukkuriMovieMaker.KanjiToYomi.Etc
{
    internal static class Number
    {
        /// <summary>
        /// 全角数字を半角数字にする
        /// </summary>
        public static string Normalize(string text)
        {
            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
                builder.Append(c is >= '０' and <= '９' ? (char)(c - '０' + '0') : c);
            return builder.ToString();
        }
    }
}
