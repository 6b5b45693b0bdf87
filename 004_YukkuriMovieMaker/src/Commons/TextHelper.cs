/*
 * Rewrites every line break that is not already a CRLF pair into "\r\n", so text uses one break
 * style throughout.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public partial class TextHelper
    {
        public static string NormalizeLineBreak(string text)
        {
            // The lookahead and lookbehind leave existing CRLF pairs untouched, so "a\rb\nc\r\nd"
            // becomes "a\r\nb\r\nc\r\nd".
            return InvalidLineBreakRegex().Replace(text, "\r\n");
        }

        /// <summary>
        /// 単独の\rや\nに加え、\u000B、\u000C、\u0085、\u2028、\u2029も改行コード扱いになっているのを修正するための正規表現
        /// https://github.com/dotnet/wpf/issues/10936
        /// </summary>
        [System.Text.RegularExpressions.GeneratedRegex("(\r(?!\n)|(?<!\r)\n|\u000B|\u000C|\u0085|\u2028|\u2029)", System.Text.RegularExpressions.RegexOptions.Multiline)]
        private static partial System.Text.RegularExpressions.Regex InvalidLineBreakRegex();
    }
}
