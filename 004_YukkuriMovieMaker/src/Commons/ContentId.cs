using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Content ids (niconico content tree: sm12345, nc12345, im12345, ...) written in free text.
    /// </summary>
    public static partial class ContentId
    {
        [GeneratedRegex(@"\b(?:sm|nm|so|nc|im|td|lv|ar|gm|co)\d+\b")]
        private static partial Regex ContentIdRegex();

        public static bool TryParses(string? text, out IReadOnlyList<string> contentIds)
        {
            contentIds = string.IsNullOrEmpty(text) ? [] : ContentIdRegex().Matches(text).Select(x => x.Value).Distinct().ToList();
            return contentIds.Count > 0;
        }
    }
}
