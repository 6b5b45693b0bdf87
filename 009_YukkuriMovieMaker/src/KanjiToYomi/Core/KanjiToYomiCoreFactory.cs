/*
 * Maps a core type to a new converter: UniDic for MeCabUniDic, and IPADic for every other value.
 */
namespace YukkuriMovieMaker.KanjiToYomi.Core
{
    internal static class KanjiToYomiCoreFactory
    {
        public static IKanjiToYomiCore Create(KanjiToYomiCoreType type) => type switch
        {
            KanjiToYomiCoreType.MeCabUniDic => new MeCab.UniDic.UniDic(),
            _ => new MeCab.IPADic.IPADic(),
        };
    }
}
