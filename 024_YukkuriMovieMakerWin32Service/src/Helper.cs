/*
 * Encodes text as Shift-JIS with a zero byte appended, producing the null-terminated buffer that
 * the native AquesTalk1 synthesizer receives.
 */
using System.Text;

namespace YukkuriMovieMaker.Win32Service
{
    static class Helper
    {
        public static byte[] GetShiftJisBytes(string text)
        {
            var unicodeEncoding = Encoding.Unicode;
            var shiftjisEncoding = Encoding.GetEncoding("shift-jis");
            var unicodeBytes = unicodeEncoding.GetBytes(text + "\0");
            return Encoding.Convert(unicodeEncoding, shiftjisEncoding, unicodeBytes);
        }
    }
}
