/*
 * Records how text changes as a reading conversion runs its stages, as a list of steps with before
 * and after text and the character ranges that changed. ApplyDictionary runs each word set over
 * the text in order and adds a step only when a trace is supplied and that word set changed
 * something. AddStageIfChanged records non-dictionary stages and works out the changed range
 * itself with a simple prefix and suffix diff.
 */
namespace YukkuriMovieMaker.KanjiToYomi
{
    readonly record struct CharacterRange(int Start, int Length);

    class ConversionTraceStep
    {
        public ConversionTraceStep(
            ConversionStageType stage,
            WordSet? wordSet,
            string before,
            string after,
            IReadOnlyList<CharacterRange> changedRanges)
        {
            Stage = stage;
            WordSet = wordSet;
            Before = before;
            After = after;
            ChangedRanges = changedRanges;
        }

        public ConversionStageType Stage { get; }
        public WordSet? WordSet { get; }
        public string Before { get; }
        public string After { get; }
        public IReadOnlyList<CharacterRange> ChangedRanges { get; }
    }

    class ConversionTrace
    {
        public List<ConversionTraceStep> Steps { get; } = [];

        public void AddDictionaryStep(
            ConversionStageType stage,
            WordSet wordSet,
            string before,
            string after,
            IReadOnlyList<CharacterRange> changedRanges)
        {
            Steps.Add(new ConversionTraceStep(stage, wordSet, before, after, changedRanges));
        }

        /// <summary>
        /// Unchanged stages add no step, so the trace holds only stages that altered the text.
        /// </summary>
        public void AddStageIfChanged(ConversionStageType stage, string before, string after)
        {
            if (before == after)
                return;

            Steps.Add(new ConversionTraceStep(stage, null, before, after, GetDiffRanges(before, after)));
        }

        /// <summary>
        /// Null or empty text is returned as is. Null word sets are skipped, and cancellation is
        /// checked before each word set. Without a trace, the plain Convert overload is used and no
        /// ranges are collected.
        /// </summary>
        public static string ApplyDictionary(
            string text,
            IEnumerable<WordSet> dictionary,
            ConversionStageType stage,
            ConversionTrace? trace,
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            foreach (var wordSet in dictionary)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (wordSet is null)
                    continue;

                if (trace is null)
                {
                    text = wordSet.Convert(text);
                    continue;
                }

                var ranges = new List<CharacterRange>();
                var converted = wordSet.Convert(text, ranges);
                // A step is kept if the word set reported ranges or the text differs, so a match
                // that changed nothing can still appear.
                if (ranges.Count > 0 || converted != text)
                    trace.AddDictionaryStep(stage, wordSet, text, converted, ranges);
                text = converted;
            }

            return text;
        }

        /// <summary>
        /// Finds one range in after-text coordinates between the common prefix and the common
        /// suffix. For example, "abcde" to "abXYde" gives prefix 2 and suffix 2, so the length is
        /// 6-2-2=2, which is range (2,2) covering "XY".
        /// </summary>
        private static IReadOnlyList<CharacterRange> GetDiffRanges(string before, string after)
        {
            var prefix = 0;
            var maxPrefix = Math.Min(before.Length, after.Length);
            while (prefix < maxPrefix && before[prefix] == after[prefix])
                prefix++;

            var suffix = 0;
            // The suffix is limited to the characters the prefix did not use, so the two never
            // overlap.
            var maxSuffix = Math.Min(before.Length, after.Length) - prefix;
            while (suffix < maxSuffix
                && before[before.Length - 1 - suffix] == after[after.Length - 1 - suffix])
            {
                suffix++;
            }

            // A pure deletion such as "abc" to "ac" gives prefix 1, suffix 1 and length 0, so it
            // returns an empty list.
            var changedLength = after.Length - prefix - suffix;
            return changedLength <= 0
                ? []
                : [new CharacterRange(prefix, changedLength)];
        }
    }
}
