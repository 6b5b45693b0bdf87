using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Content ids (niconico content tree: sm12345, nc12345, im12345, ...) written in free text.
    /// </summary>
    public partial class ContentId
    {
        public string Id { get; }

        ContentId(string id) => Id = id;

        public override string ToString() => Id;

        /// <summary>Takes the first content id written in the text.</summary>
        public static bool TryParse(string? text, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ContentId? contentId)
        {
            contentId = TryParses(text, out var ids) ? new ContentId(ids[0]) : null;
            return contentId is not null;
        }

        [GeneratedRegex(@"\b(?:sm|nm|so|nc|im|td|lv|ar|gm|co)\d+\b")]
        private static partial Regex ContentIdRegex();

        public static bool TryParses(string? text, out IReadOnlyList<string> contentIds)
        {
            contentIds = string.IsNullOrEmpty(text) ? [] : ContentIdRegex().Matches(text).Select(x => x.Value).Distinct().ToList();
            return contentIds.Count > 0;
        }
    }
}
