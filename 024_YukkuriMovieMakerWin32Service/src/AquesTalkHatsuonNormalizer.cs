/*
 * Prepares text for AquesTalk1v2: drops one leading space, removes line breaks, and rewrites tags
 * such as <NUMK VAL=000> as <NUMK VAL=0>.
 */
using System;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Win32Service
{
    static class AquesTalkHatsuonNormalizer
    {
        public static string Normalize(string koe)
        {
            //先頭のスペースを取り除く
            if (koe.Length > 0 && koe[0] == ' ') koe = koe.Substring(1);

            //改行を取り除く
            koe = new Regex("\r?\n").Replace(koe, "");

            //NUMKの値が0+の場合に0のみに変換する
            koe = new Regex("<NUMK VAL=0+>").Replace(koe, "<NUMK VAL=0>");

            return koe;
        }
    }
}
