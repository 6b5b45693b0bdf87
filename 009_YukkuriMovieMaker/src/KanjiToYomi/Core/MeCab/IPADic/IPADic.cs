/*
 * Turns an NMeCab node list analysed with the IPADic dictionary into the same reading format as
 * the IME path. Independent words begin with "/" and their pronunciation, dependent words are
 * joined with "+" (or nothing when IsLessSeparation is set), and digit sequences become <NUMK
 * VAL=... COUNTER=...> tags. GetDictionaryPath records the configured directory, and
 * IsTaggerChanged compares the current setting with that recorded value.
 */
using YukkuriMovieMaker.KanjiToYomi.Etc;
using NMeCab;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.IPADic
{
    internal partial class IPADic : MeCabBase
    {
        /// <summary>
        /// Directory last returned by GetDictionaryPath; it is null until then, so IsTaggerChanged
        /// reports a change before first use unless the setting is also null.
        /// </summary>
        string? directory;


        protected override bool IsTaggerChanged()
        {
            return directory != SettingsBase<KanjiToYomiCoreSettings>.Default.MeCabIPADicDirectory;
        }
        protected override string GetDictionaryPath()
        {
            directory = SettingsBase<KanjiToYomiCoreSettings>.Default.MeCabIPADicDirectory;
            return directory;
        }

        /// <summary>
        /// Text is parsed exactly as given.
        /// </summary>
        protected override string NormalizeBeforeParse(string text)
        {
            return text;
        }
        /// <summary>
        /// Walks forward from node until a null or EOS node. The first branch that matches appends
        /// to result and moves on to the next node; the number branch can consume several nodes at
        /// once.
        /// </summary>
        protected override string ParseNode(MeCabNode node)
        {
            string result = "";

            for (; node is not null && node.Stat != MeCabNodeStat.Eos; node = node.Next)
            {
                var pos1 = node.GetPos1();

                // A tag starts only for a number node whose surface is all ASCII digits; kanji
                // numerals fall through to the word rules.
                if (pos1 == "名詞" && node.GetPos2() == "数" && NumberRegex().IsMatch(node.Surface))
                {

                    result += "/<NUMK VAL=" + node.Surface;

                    // f becomes true once the counter part has begun; after that, any further
                    // digit group ends the tag so digits never join the counter.
                    var f = false;
                    while (node.Next is not null)
                    {
                        // A comma between two number nodes is dropped and the following digits are
                        // appended, so "1" "," "000" gives VAL=1000.
                        if ((node.Next.Surface is "," or "，") && node.Next?.Next?.GetPos2() == "数")
                        {
                            if (f)
                                break;
                            result += (node = node.Next.Next).Surface;
                            continue;
                        }

                        // A "." followed by a number node is kept in the value, and an all-digit
                        // number node is appended directly, so "3" "." "14" gives VAL=3.14.
                        if ((node.Next.Surface == "." && node.Next.Next?.GetPos2() == "数")
                            || (node.Next.GetPos2() == "数" && node.Next.Surface.All(c => '0' <= c && c <= '9')))
                        {
                            if (f)
                                break;
                            result += (node = node.Next).Surface;
                            continue;
                        }

                        // The tag ends unless the next node is a 助数詞 or a number node that is not
                        // all digits; such nodes are consumed and their pronunciations follow "
                        // COUNTER=".
                        if (node.Next.GetPos3() != "助数詞" && !(node.Next.GetPos2() == "数" && !node.Next.Surface.All(c => '0' <= c && c <= '9')))
                        {
                            break;
                        }

                        node = node.Next;

                        if (!f)
                        {
                            f = true;
                            result += " COUNTER=";
                        }
                        result += node.GetPron();
                    }
                    // node was moved onto the last consumed node inside the while loop, so
                    // continue steps past the whole number group.
                    result += ">";
                    continue;
                }

                //複合語の区切れ目を見つける
                //node.SurfaceではなくPronunciationを返すために、基本形に"/"を付ける


                //接頭詞
                if (node.Prev?.GetPos1() == "接頭詞" && node.Prev?.GetPos2() == pos1 + "接続")
                {
                    // For example, a 接頭詞 whose pos2 is "名詞接続" followed by a 名詞 node: the noun is
                    // attached to the prefix instead of starting a new word.
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //サ変名詞
                if (node.Prev?.GetPos1() == "名詞" && node.Prev?.GetPos2() == "サ変接続" && node.GetFeatureItem(4).Contains("サ変"))
                {
                    // In IPADic, feature item 4 is the conjugation type, so a サ変 form right after
                    // a サ変接続 noun is attached to that noun.
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //サ変名詞接尾語
                if (node.Prev?.GetPos1() == "名詞" && node.Prev?.GetPos2() == "接尾" && node.Prev?.GetPos3() == "サ変接続" && node.GetFeatureItem(4).Contains("サ変"))
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //動詞非自立的
                if (pos1 == "名詞" && (node.GetPos2() == "動詞非自立的" || node.GetPos2() == "接尾"))
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //形容詞非自立
                if (pos1 == "形容詞" && (node.GetPos2() == "接尾" || node.GetPos2() == "非自立"))
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //動詞非自立
                if (pos1 == "動詞" && (node.GetPos2() == "接尾" || node.GetPos2() == "非自立"))
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //助動詞
                if (pos1 == "助動詞")
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }
                //助詞
                if (pos1 == "助詞")
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }

                // A "\r" symbol node is written as "\r\n" with no separator.
                if (pos1 == "記号" && node.Surface == "\r")
                {
                    result += "\r\n";
                    continue;
                }

                //非自立
                if (pos1 == "名詞" && node.GetPos2() == "非自立")
                {
                    if (SettingsBase<KanjiToYomiCoreSettings>.Default.IsLessSeparation)
                        result += node.GetPron();
                    else
                        result += "+" + node.GetPron();
                    continue;
                }

                // A node with no pronunciation field keeps its surface text and gets no "/" in
                // front.
                if (!node.HasPron())
                    //品詞情報にふりがながないなら
                    result += node.Surface;
                else
                    result += "/" + node.GetPron();
            }

            // Moves a "/" that would start the next line to before the line break, as in the IME
            // path.
            result = result.Replace("\r\n/", "/\r\n");
            // Strips a leading "+" or "/" so the output starts with a reading, but only when
            // result has at least two characters.
            if (2 <= result.Length && result[0] is '+' or '/')
                return result[1..];
            return result;
        }
        /// <summary>
        /// Entire surface is one or more ASCII digits.
        /// </summary>
        [GeneratedRegex("^[0-9]+$")]
        private static partial Regex NumberRegex();
    }
}
