/*
 * Runs the same three-pass conversion as ATKanjiToYomi with a smaller final pass. The middle pass
 * only converts katakana to hiragana and then runs the final pass. The final pass drops number
 * tags and devoicing marks instead of keeping them, and it has no devoicing step.
 */
using YukkuriMovieMaker.KanjiToYomi.Core;
using YukkuriMovieMaker.KanjiToYomi.Etc;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// 棒読みちゃん感じに変換するクラス、りかさんではなく、a.j.Lite version
    /// </summary>
    internal class ATLiteKanjiToYomi : KanjiToYomiBase
    {
        protected override string ApplyFirstNormalize(string text)
        {
            text = Katakana.Normalize(text);
            text = Alphabet.Normalize(text);
            text = Number.Normalize(text);
            return text;
        }
        protected override string ApplyMiddleNormalize(string text)
        {
            text = Katakana.ToHiragana(text);
            // The final pass runs here and again after the pronunciation dictionary, so its steps
            // must tolerate already-processed text.
            text = ApplyFinalNormalize(text);
            return text;
        }
        protected override string ApplyFinalNormalize(string text)
        {
            if (!AqSettings.Default.IsKugiri)
            {//句区切りを破棄する場合抑揚設定を破棄して句区切りを解除する。
                text = ATFormat.RemoveYokuyou(text);
                text = ATFormat.RemoveKugiri(text);
            }
            else if (!AqSettings.Default.IsYokuyou)
            {
                text = ATFormat.RemoveYokuyou(text);
            }

            // Number tags are deleted outright here, where ATKanjiToYomi escapes them and restores
            // them later.
            text = ATFormat.RemoveNumberTag(text);
            text = ATFormat.RemoveMuseiKigou(text);//無声化は使用できないので削除
            text = Alphabet.ToHiraganaOnlyUpperText(text);
            text = Alphabet.ToHiraganaPhonics(text);
            text = ATFormat.ToReadable(text);
            return text;
        }
    }
}
