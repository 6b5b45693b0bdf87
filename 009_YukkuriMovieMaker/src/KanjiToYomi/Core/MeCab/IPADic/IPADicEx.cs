/*
 * Reads IPADic feature fields from an NMeCab node: indexes 0–2 are the three part-of-speech
 * levels, and index 8 is the pronunciation, which GetPron replaces with the surface when absent.
 */
using NMeCab;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.IPADic
{
    static class IPADicEx
    {
        public static string? GetPos1(this MeCabNode node)
        {
            return node.GetFeatureItem(0);
        }
        public static string? GetPos2(this MeCabNode node)
        {
            return node.GetFeatureItem(1);
        }
        public static string? GetPos3(this MeCabNode node)
        {
            return node.GetFeatureItem(2);
        }

        public static string GetPron(this MeCabNode node)
        {
            return node.GetFeatureItem(8) ?? node.Surface;
        }
        public static bool HasPron(this MeCabNode node)
        {
            return node.GetFeatureItem(8) != null;
        }
    }
}
