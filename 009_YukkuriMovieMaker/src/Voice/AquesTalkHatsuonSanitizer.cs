/*
 * Normalizes AquesTalk pronunciation strings in one of two ways: by passing them to
 * ATFormat.ToReadableV1_7, or by replacing full-width symbols with ASCII ones.
 */
using YukkuriMovieMaker.KanjiToYomi.Etc;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalkHatsuonSanitizer
    {
        public static string SanitizeV2ToV1Phoneme(string hatsuon)
        {
            return ATFormat.ToReadableV1_7(hatsuon);
        }

        public static string Sanitize(string hatsuon)
        {
            // Replaces ＋／’＿； with + / ' _ ;, so "ア’ノ／" becomes "ア'ノ/". A null input returns null.
            return hatsuon?.Replace("＋", "+")?.Replace("／", "/")?.Replace("’", "'")?.Replace("＿", "_")?.Replace("；", ";");
        }
    }
}
