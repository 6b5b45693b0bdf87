/*
 * Reads a whole text file using the first encoding EncodingChecker offers, or UTF-8 if it offers
 * none, with byte-order-mark detection still on, and then normalizes the line breaks.
 */
using System.Text;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Commons
{
    public class NormalizedTextReader
    {
        public static string ReadToEnd(string filePath)
        {
            using var fs = File.OpenRead(filePath);
            var encoding = EncodingChecker.GetAvailableEncodings(fs).FirstOrDefault() ?? Encoding.UTF8;
            using var sr = new StreamReader(fs, encoding, true);
            return TextHelper.NormalizeLineBreak(sr.ReadToEnd());
        }
    }
}
