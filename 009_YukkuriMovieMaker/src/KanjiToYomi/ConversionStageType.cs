/*
 * Five conversion stage kinds, numbered 0 to 4.
 */
namespace YukkuriMovieMaker.KanjiToYomi
{
    enum ConversionStageType
    {
        WordDictionary,
        KanjiToYomi,
        PronounceDictionary,
        Normalize,
        AsteriskDictionary,
    }
}
