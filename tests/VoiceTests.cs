using System.Reflection;
using NMeCab;
using YukkuriMovieMaker.KanjiToYomi.Core;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class VoiceTests
{
    const string IpadicDir = "/var/lib/mecab/dic/ipadic-utf8";

    static readonly Type ipadicEx = typeof(KanjiToYomiCoreSettings).Assembly.GetType("YukkuriMovieMaker.KanjiToYomi.Core.MeCab.IPADic.IPADicEx", true)!;

    static string GetPron(MeCabNode node) => (string)ipadicEx.GetMethod("GetPron")!.Invoke(null, [node])!;
    static string? GetPos1(MeCabNode node) => (string?)ipadicEx.GetMethod("GetPos1")!.Invoke(null, [node]);

    /// <summary>
    /// Kanji to reading: MeCab (Debian's, through the NMeCab stand-in) splits a kanji sentence and the
    /// IPADic core's feature readers (IPADicEx over MeCabEx.GetFeatureItem) give each word's kana reading.
    /// (The IPADic core itself reads KanjiToYomiCoreSettings, whose SettingsBase needs AppDirectories,
    /// which asks Windows for the user's rights and so cannot load here.)
    /// </summary>
    [Fact]
    public void IPADicReadersGiveKanaReadingOfKanjiSentence()
    {
        if (!Directory.Exists(IpadicDir))
            return; // installed by .ci/run (libmecab2, mecab-ipadic-utf8)
        using var tagger = MeCabTagger.Create(IpadicDir);
        var nodes = tagger.Parse("私は学校に行きます");

        Assert.Equal(["ワタシ", "ワ", "ガッコー", "ニ", "イキ", "マス"], nodes.Select(GetPron));
        Assert.Equal(["名詞", "助詞", "名詞", "助詞", "動詞", "助動詞"], nodes.Select(GetPos1));
        // The core walks the chain itself: the last word is followed by the EOS node.
        Assert.Equal(MeCabNodeStat.Eos, nodes[^1].Next!.Stat);
        // A word MeCab does not know has no reading field, and the reader falls back to its surface.
        var unknown = tagger.Parse("ｘｙｚｚｙ").First();
        Assert.Equal(unknown.Surface, GetPron(unknown));
    }
}
