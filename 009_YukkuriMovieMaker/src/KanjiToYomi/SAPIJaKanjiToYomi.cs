/*
 * Reduces the shared pipeline to the user word dictionary alone. The external converter is never
 * called, and the three normalization passes and the pronunciation dictionary each return their
 * input unchanged.
 */
using YukkuriMovieMaker.KanjiToYomi.Core;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// 棒読みちゃん感じに変換するクラス、SAPI様
    /// </summary>
    internal class SAPIJaKanjiToYomi : KanjiToYomiBase
    {
        protected override async Task<string> ConvertCoreAsync(IKanjiToYomiCore converter, string text)
        {
            return await Task.FromResult(text);
        }

        protected override string ApplyFirstNormalize(string text)
        {
            return text;
        }
        protected override string ApplyMiddleNormalize(string text)
        {
            return text;
        }
        protected override string ApplyFinalNormalize(string text)
        {
            return text;
        }

        protected override string ApplyUserPronouncingDictionary(string text)
        {
            return text;
        }
    }
}
