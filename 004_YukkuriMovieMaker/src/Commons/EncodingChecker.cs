using System.Text;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Finds the encodings (UTF-8, Shift_JIS, EUC-JP, in that order) that decode a stream's bytes
    /// without an invalid sequence. The stream is read from its current position and put back there.
    /// </summary>
    public static class EncodingChecker
    {
        static readonly int[] CodePages = [65001, 932, 51932];

        public static IEnumerable<Encoding> GetAvailableEncodings(Stream stream)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var position = stream.Position;
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            stream.Position = position;
            var bytes = ms.ToArray();

            var result = new List<Encoding>();
            foreach (var codePage in CodePages)
            {
                var encoding = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
                try
                {
                    encoding.GetCharCount(bytes);
                    result.Add(Encoding.GetEncoding(codePage));
                }
                catch (DecoderFallbackException)
                {
                }
            }
            return result;
        }
    }
}
