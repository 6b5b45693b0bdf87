/*
 * Defines the conversion pipeline that each reading converter shares. The stages run in this
 * order, each feeding the next: user word dictionary, first normalization, external converter,
 * middle normalization, user pronunciation dictionary and final normalization. Subclasses supply
 * the three normalization passes and may override the converter call or the dictionary steps.
 * Cancellation is checked after every stage, and an optional trace records each stage that changed
 * the text.
 */
using YukkuriMovieMaker.KanjiToYomi.Core;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.KanjiToYomi
{
    internal abstract class KanjiToYomiBase
    {
        protected abstract string ApplyFirstNormalize(string text);
        protected abstract string ApplyMiddleNormalize(string text);
        protected abstract string ApplyFinalNormalize(string text);

        public async Task<string> ConvertAsync(IKanjiToYomiCore converter, string text, ConversionTrace? trace = null, CancellationToken cancellationToken = default)
        {
            // A null input is returned at once, before any stage runs or cancellation is checked.
            if (text == null) return text;
            // Each stage that changed the text is recorded in the trace, when one is given.
            string Step(ConversionStageType stage, string before, string after)
            {
                // Step's arguments are evaluated first, so a stage finishes its work before a
                // pending cancellation throws.
                cancellationToken.ThrowIfCancellationRequested();
                trace?.AddStageIfChanged(stage, before, after);
                return after;
            }
            text = Step(ConversionStageType.WordDictionary, text, ApplyUserWordDictionary(text));
            text = Step(ConversionStageType.Normalize, text, ApplyFirstNormalize(text));
            text = Step(ConversionStageType.KanjiToYomi, text, await ConvertCoreAsync(converter,text));
            text = Step(ConversionStageType.Normalize, text, ApplyMiddleNormalize(text));
            text = Step(ConversionStageType.PronounceDictionary, text, ApplyUserPronouncingDictionary(text));
            text = Step(ConversionStageType.Normalize, text, ApplyFinalNormalize(text));
            return text;
        }

        protected virtual async Task<string> ConvertCoreAsync(IKanjiToYomiCore converter, string text)
        {
            return await converter.ConvertAsync(text);
        }

        protected virtual string ApplyUserWordDictionary(string text)
        {
            return ApplyDictionary(text, UserDictionary.Default.WordSets);
        }

        protected virtual string ApplyUserPronouncingDictionary(string text)
        {
            return ApplyDictionary(text, UserDictionary.Default.PronouncingSets);
        }

        protected virtual string ApplyDictionary(string text, IEnumerable<WordSet> dictionary)
        {
            // Null or empty text skips the dictionary. Otherwise the WordSets are applied in
            // enumeration order, and each one sees the previous one's output.
            if (string.IsNullOrEmpty(text)) return text;
            foreach (var set in dictionary)
            {
                text = set.Convert(text);
            }
            return text;
        }
    }
}
