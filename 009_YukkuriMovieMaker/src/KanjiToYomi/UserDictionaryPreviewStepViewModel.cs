/*
 * Turns one conversion trace step into display data. This covers a localized stage name, the
 * dictionary rule that was applied (if any), and the step's output text split into plain and
 * highlighted segments according to the changed ranges.
 */
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.KanjiToYomi;

class UserDictionaryPreviewStepViewModel
{
    public string StageName { get; }

    public string? RuleFrom { get; }
    public string? RuleTo { get; }
    public bool HasRule { get; }

    public ConversionStageType Stage { get; }
    public WordSet? WordSet { get; }

    public IReadOnlyList<HighlightSegment> Segments { get; }

    public UserDictionaryPreviewStepViewModel(ConversionTraceStep step)
    {
        Stage = step.Stage;
        WordSet = step.WordSet;

        StageName = step.Stage switch
        {
            ConversionStageType.WordDictionary => Texts.WordDictionaryTabHeader,
            ConversionStageType.PronounceDictionary => Texts.PronounceDictionaryTabHeader,
            ConversionStageType.AsteriskDictionary => Texts.AsteriskDictionaryTabHeader,
            ConversionStageType.KanjiToYomi => Texts.DictionaryPreviewStageKanjiToYomi,
            _ => Texts.DictionaryPreviewStageNormalize,
        };
        if (step.WordSet is { } wordSet)
        {
            RuleFrom = wordSet.From;
            RuleTo = wordSet.To;
            HasRule = true;
        }

        Segments = CreateSegments(step.After, step.ChangedRanges);
    }

    /// <summary>
    /// Ranges are handled in the given order and each is clamped to the text; a range that starts
    /// before the end of the previous one is skipped entirely. Example: for "abcdef" with ranges
    /// (1,2) and (2,3), the result is plain "a", highlighted "bc", then plain "def", because the
    /// second range starts at 2, which is before position 3.
    /// </summary>
    private static IReadOnlyList<HighlightSegment> CreateSegments(string text, IReadOnlyList<CharacterRange> ranges)
    {
        var seg = new List<HighlightSegment>();
        var pos = 0;
        foreach (var range in ranges)
        {
            var start = Math.Clamp(range.Start, 0, text.Length);
            // End is clamped to at least start, so a negative length produces an empty range that
            // adds no highlight.
            var end = Math.Clamp(range.Start + range.Length, start, text.Length);
            if (start < pos)
            {
                continue;
            }

            if (pos < start)
            {
                seg.Add(new HighlightSegment(text[pos..start], false));
            }
            if (start < end)
            {
                seg.Add(new HighlightSegment(text[start..end], true));
            }
            pos = end;
        }
        if (pos < text.Length)
        {
            seg.Add(new HighlightSegment(text[pos..], false));
        }
        return seg;
    }
}
