/*
 * Turns text into a reading form through three normalization passes, which the base class pipeline
 * calls in order around the converter and the user dictionaries. The first pass normalizes
 * katakana, alphabet and numbers. The middle pass converts katakana to hiragana, runs the final
 * pass and strips redundant symbols. The final pass applies the AqSettings switches for phrase
 * breaks, intonation and devoicing, then makes the text readable.
 */
using YukkuriMovieMaker.KanjiToYomi.Core;
using YukkuriMovieMaker.KanjiToYomi.Etc;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// 棒読みちゃん感じに変換するクラス
    /// </summary>
    internal class ATKanjiToYomi : KanjiToYomiBase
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
            text = Katakana.Normalize(text);
            text = Katakana.ToHiragana(text);
            // The final pass runs here and again at the end of the pipeline after the
            // pronunciation dictionary, so its rules must give the same result when applied twice.
            text = ApplyFinalNormalize(text);
            text = ATFormat.RemoveRedundantSymbols(text);
            return text;
        }
        protected override string ApplyFinalNormalize(string text)
        {
            if (!AqSettings.Default.IsKugiri)
            {//句区切りを破棄する場合抑揚設定を破棄して句区切りを解除する。
                text = ATFormat.RemoveYokuyou(text);
                text = ATFormat.RemoveKugiri(text);
                text = ATFormat.RemoveMuseiKigou(text);
            }
            else if (!AqSettings.Default.IsYokuyou)
            {
                text = ATFormat.RemoveYokuyou(text);
            }
            // Number tags stay escaped only while the two alphabet conversions run, so those
            // conversions see the escaped form; the tags are restored right after.
            text = ATFormat.EscapeNumTag(text);
            text = Alphabet.ToHiraganaOnlyUpperText(text);
            text = Alphabet.ToHiraganaPhonics(text);
            text = ATFormat.UnEscapeNumTag(text);
            text = Katakana.Normalize(text);

            if (AqSettings.Default.IsMuseika)
            {
                text = ATFormat.Museika(text);
            }
            text = ATFormat.ToReadable(text);
            return text;
        }
    }
}
