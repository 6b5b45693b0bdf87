/*
 * Cleans up kana reading text for speech through chains of source-generated regex replacements.
 * The passes strip separator and marker symbols, normalize rare kana, fix misplaced small kana and
 * sound marks, collapse redundant separators, and insert devoicing markers. In ToReadable the
 * number tags are turned into a bracketed form (EscapeNumTag) before stray tag characters are
 * stripped, then turned back (UnEscapeNumTag), so only well-formed tags survive. All members are
 * static and share no state; each pass's result depends on the order of the replacements inside
 * it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.KanjiToYomi.Etc
{
    internal partial class ATFormat
    {
        /// <summary>
        /// ;を除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveSemicolon(string text)
        {
            return text.Replace(";", "");
        }
        /// <summary>
        /// 'を除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveApostrophe(string text)
        {
            return text.Replace("'", "");
        }
        /// <summary>
        /// ;'を除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveYokuyou(string text)
        {
            text = RemoveSemicolon(text);
            text = RemoveApostrophe(text);
            return text;
        }
        /// <summary>
        /// /+を除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveKugiri(string text)
        {
            return text.Replace("/", "").Replace("+", "");
        }
        /// <summary>
        /// <NUM VAL=>除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveNumberTag(string text)
        {
            // Only the literal tag pieces are removed, so the value and counter run together:
            // "<NUM VAL=3 COUNTER=個>" becomes "3個"; every other '>' in the text is removed too.
            return text.Replace("<NUM VAL=", "").Replace("<NUMK VAL=", "").Replace(" COUNTER=", "").Replace(">", "");
        }

        public static string RemoveMuseiKigou(string text)
        {
            // Drops every '_' devoicing marker that Museika inserts.
            return text.Replace("_", "");
        }

        /// <summary>
        /// 読み上げに適した形に整形する
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ToReadable(string text)
        {
            // Every character outside the listed kana ranges, digits, tag letters and the few
            // symbols is deleted, including kanji, Latin letters other than the tag letters, and
            // full-width spaces.
            text = InvalidCharsRegex().Replace(text, "");
            text = EscapeNumTag(text);
            // Escaped tags no longer contain tag characters, so this deletes only stray tag
            // letters, '<', '>', '=' and half-width spaces outside valid tags; "<NUM VAL=5>"
            // survives while a lone "N" does not.
            text = NumTagCharsRegex().Replace(text, "");
            text = UnEscapeNumTag(text);

            // Multi-character forms come before the single ゔ/ヴ replacement so that "ヴァ" becomes
            // "バ" rather than "ブァ".
            text = text.Replace("ぢ", "じ").Replace("づ", "ず").Replace("ゐ", "い").Replace("ゑ", "え")
                .Replace("ゔぁ", "ば").Replace("ゔぃ", "び").Replace("ゔぇ", "べ").Replace("ゔぉ", "ぼ").Replace("ゔ", "ぶ")
                .Replace("ゕ", "か").Replace("ゖ", "け").Replace("ゎ", "わ")
                .Replace("ヂ", "ジ").Replace("ヅ", "ズ").Replace("ヰ", "イ").Replace("ヱ", "エ")
                .Replace("ヴァ", "バ").Replace("ヴィ", "ビ").Replace("ヴェ", "ベ").Replace("ヴォ", "ボ").Replace("ヴ", "ブ")
                .Replace("ヵ", "カ").Replace("ヶ", "ケ").Replace("ヮ", "わ");

            // This must run before the small-kana checks below, whose lookbehinds need the base
            // kana directly in front: "き/ゃ" becomes "きゃ" here instead of later turning into "き/や".
            text = PreYouonSeparatorRegex().Replace(text, "");

            // Runs of sokuon collapse to one, first per script and then mixed: "っっッ" becomes "っ".
            text = DuplicateHiraganaSokuonSeparatorRegex().Replace(text, "っ");
            text = DuplicateKatakanaSokuonSeparatorRegex().Replace(text, "ッ");
            text = DuplicateBothSokuonSeparatorRegex().Replace(text, "っ");

            text = StartWithSymbolsRegex().Replace(text, "");

            // A marker is kept only before the katakana forms Museika writes, so "_シ" keeps its
            // '_' but "_し" or "_あ" lose it.
            text = InvalidMuseikaSymbolRegex().Replace(text, "");

            // Separators are removed first so the next check sees the base kana: "カ/゜" becomes
            // "カ゜" instead of losing its ゜.
            text = PreBidakuSymbolSeparatorRegex().Replace(text, "");
            // ゜ stays only after katakana カキクケコ, so "か゜" becomes "か"; before ャュェョ it must also
            // follow キ.
            text = InvalidBidakuSymbolRegex().Replace(text, "");
            text = InvalidBidakuSymbolWithYouonRegex().Replace(text, "");


            //いぇエラーエスケープ
            //きゃなど、拗促音の時点で発音変わるため除外
            text = InvalidLittleYaRegex().Replace(text, "や");
            text = InvalidLittleYuRegex().Replace(text, "ゆ");
            text = InvalidLittleYoRegex().Replace(text, "よ");

            text = InvalidLittleARegex().Replace(text, "あ");
            text = InvalidLittleIRegex().Replace(text, "い");
            text = InvalidLittleURegex().Replace(text, "う");
            text = InvalidLittleERegex().Replace(text, "え");
            text = InvalidLittleORegex().Replace(text, "お");

            // The katakana rules use the same base sets as the hiragana ones, mixed scripts
            // included, so "きャ" keeps its small ャ.
            text = InvalidKatakanaLittleYaRegex().Replace(text, "ヤ");
            text = InvalidKatakanaLittleYuRegex().Replace(text, "ユ");
            text = InvalidKatakanaLittleYoRegex().Replace(text, "ヨ");
            text = InvalidKatakanaLittleARegex().Replace(text, "ア");
            text = InvalidKatakanaLittleIRegex().Replace(text, "イ");
            text = InvalidKatakanaLittleURegex().Replace(text, "ウ");
            text = InvalidKatakanaLittleERegex().Replace(text, "エ");
            text = InvalidKatakanaLittleORegex().Replace(text, "オ");

            text = FullWidthSpaceRegex().Replace(text, " ");

            return text;
        }
        /// <summary>
        /// 音声操作ミドルウェア v1.7 に対応させた、読み上げに適した形に整形する
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ToReadableV1_7(string text)
        {
            // Replaced before the small-ゅ rule below, so "ふゅ" ends as "ひゅ" rather than "ふゆ".
            text = text.Replace("ふゅ", "ひゅ").Replace("フュ", "ヒュ");

            //不正な小さな文字のエスケープ
            text = InvalidLittleAV1_7Regex().Replace(text, "あ");
            text = InvalidKatakanaLittleAV1_7Regex().Replace(text, "ア");
            text = InvalidLittleIV1_7Regex().Replace(text, "い");
            text = InvalidKatakanaLittleIV1_7Regex().Replace(text, "イ");
            text = InvalidLittleEV1_7Regex().Replace(text, "え");
            text = InvalidKatakanaLittleEV1_7Regex().Replace(text, "エ");
            text = InvalidLittleOV1_7Regex().Replace(text, "お");
            text = InvalidKatakanaLittleOV1_7Regex().Replace(text, "オ");
            text = InvalidLittleYuV1_7Regex().Replace(text, "ゆ");
            text = InvalidKatakanaLittleYuV1_7Regex().Replace(text, "ユ");

            return text;
        }
        /// <summary>
        /// 重複区切りを除去
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveRedundantSymbols(string text)
        {

            // Each run of two or more + or / is reduced to its first separator, so a//b becomes a/b.
            text = DuplicateSeparatorRegex().Replace(text, x => x.Value[..1]);

            // Multiline mode strips leading separators and semicolons at the start of every line,
            // not only the first.
            text = StartWithSeparatorRegex().Replace(text, "");
            // Without multiline this takes one '+' or '/' at the very end; after the collapse
            // above one is enough, so "/あ//い+" ends as "あ/い".
            text = EndWithSeparatorRegex().Replace(text, "");

            // Separators touching a sokuon are removed on both sides: "あ/っ/た" becomes "あった".
            text = PreSokuonSeparatorRegex().Replace(text, "");
            text = PostSokuonSeparatorRegex().Replace(text, "");

            text = PrePunctuationMarkSeparatorRegex().Replace(text, "");
            text = PostPunctuationMarkSeparatorRegex().Replace(text, "");

            return text;
        }

        public static string EscapeNumTag(string text)
        {
            // The counter branch is taken only when group 5 is non-empty; otherwise the default
            // form is used, so "<NUMK VAL=1.5>" becomes "「数桁＝1.5」" and "<NUM VAL=3 COUNTER=個>"
            // becomes "「数＝3単＝個」". A tag with an empty "COUNTER=" loses it.
            return NumTagRegex().Replace(text, x =>
            {
                switch (x.Groups.Count)
                {
                    case 4:
                    default:
                        return $"「{(x.Groups[1].Value == "NUMK" ? "数桁" : "数")}＝{x.Groups[2].Value}」";
                    case 6 when !String.IsNullOrEmpty(x.Groups[5].Value):
                        return $"「{(x.Groups[1].Value == "NUMK" ? "数桁" : "数")}＝{x.Groups[2].Value}単＝{x.Groups[5].Value}」";
                }


            });
        }

        public static string UnEscapeNumTag(string text)
        {
            // Inverse of EscapeNumTag using the same group numbers: "「数桁＝12単＝本」" becomes "<NUMK
            // VAL=12 COUNTER=本>".
            return EscapedNumTagRegex().Replace(text, x =>
            {
                switch (x.Groups.Count)
                {
                    case 4:
                    default:
                        return $"<{(x.Groups[1].Value == "数桁" ? "NUMK" : "NUM")} VAL={x.Groups[2].Value}>";
                    case 6 when !String.IsNullOrEmpty(x.Groups[5].Value):
                        return $"<{(x.Groups[1].Value == "数桁" ? "NUMK" : "NUM")} VAL={x.Groups[2].Value} COUNTER={x.Groups[5].Value}>";
                }


            });
        }

        /// <summary>
        /// 母音化 文字前へ「_」の処理
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Museika(string text)
        {
            // Each devoicable mora followed by a voiceless-consonant mora is prefixed with '_' and
            // written in katakana: "きた" becomes "_キた". Matches are found on the input as it was,
            // so neighbouring morae can both be marked.
            text = MuseikaTargetRegex().Replace(text, x =>
            {
                //あいうえおから始まる以外の文字列も存在するためLinq
                var temp = String.Join("", x.Groups[1].Value.Select(
                    y =>
                    {
                        var b = (short)y;

                        // Only characters in the hiragana block U+3041–U+309F are shifted by 0x60
                        // to their katakana codes; characters already in katakana pass through
                        // unchanged.
                        if (b < 0x3041 || b > 0x309F) return y;

                        return (char)(y + 0x60);

                    })).ToArray();
                return $"_{new string(temp)}";
            });

            //強制母音化文字の特殊処理、早口言葉以外では「す」は分離しなくていいから先立ってやってしまう
            text = SuOfDesuMasuRegex().Replace(text, "_ス");

            //母音化記号で始まり、母音化増加記号で終わる、「母音化記号とその次に来る文字が母音化増加記号直後に移動する」記号
            text = PostMuseikaMuseikaSymbolRegex().Replace(text, x =>
            {
                return new string(String.Join("", x.Groups[1].Value.Select(
                    y =>
                    {
                        var b = y;

                        // ァ through ワ map back by subtracting 0x60. ヲ, ン and ヴ lie past U+30EF, so
                        // they are mapped explicitly; anything else, hiragana included, is left
                        // unchanged.
                        if (b >= 0x30A1) b = y switch
                        {
                            <= (char)0x30EF => (char)(y - 0x60),
                            'ヲ' => 'を',
                            'ン' => 'ん',
                            'ヴ' => 'ゔ',
                            _ => y
                        };
                        return b;

                    })).ToArray());
            });

            return text;
        }

        /// <summary>
        /// 発見次第置換を定義
        /// </summary>
        /// <returns></returns>
        [GeneratedRegex("[^ぁ-ゖァ-ヺ0-9<>=NUMKVALCOUNTER ';+/_゜\\.\\,、。？?ー\\r\\n]")]
        private static partial Regex InvalidCharsRegex();
        /// <summary>
        /// A character class, not the word: it matches each of these letters, '&lt;', '&gt;', '='
        /// and the space one by one.
        /// </summary>
        [GeneratedRegex("[<>=NUMKVALCOUNTER ]")]
        private static partial Regex NumTagCharsRegex();
        /// <summary>
        /// The lookahead keeps the small kana and deletes only the separator run before it.
        /// </summary>
        [GeneratedRegex("[+/;']+(?=[ぁぃぅぇぉゃゅょァィゥェォャュョ])")]
        private static partial Regex PreYouonSeparatorRegex();
        [GeneratedRegex("っ+")]
        private static partial Regex DuplicateHiraganaSokuonSeparatorRegex();
        [GeneratedRegex("ッ+")]
        private static partial Regex DuplicateKatakanaSokuonSeparatorRegex();
        [GeneratedRegex("[っッ]+")]
        private static partial Regex DuplicateBothSokuonSeparatorRegex();
        [GeneratedRegex("^[ 　ー]+")]
        private static partial Regex StartWithSymbolsRegex();
        /// <summary>
        /// Only katakana follow the '_' here, matching the form Museika produces.
        /// </summary>
        [GeneratedRegex("_(?!([キクスヒフピプシチツ]|スィ|ティ|トゥ|シュ|チュ|ツィ|フィ))")]
        private static partial Regex InvalidMuseikaSymbolRegex();
        [GeneratedRegex("[+/;'](?=゜)")]
        private static partial Regex PreBidakuSymbolSeparatorRegex();
        [GeneratedRegex("(?<![カキクケコ])゜")]
        private static partial Regex InvalidBidakuSymbolRegex();
        [GeneratedRegex("(?<!キ)゜(?=[ャュェョ])")]
        private static partial Regex InvalidBidakuSymbolWithYouonRegex();
        [GeneratedRegex("(?<![きしちにひみりぎじぴびキシチニヒミリギジピビ゜])ゃ")]
        private static partial Regex InvalidLittleYaRegex();
        [GeneratedRegex("(?<![きしちにひふみりぎじぴびキシチニヒフミリギジピビでてデテ゜])ゅ")]
        private static partial Regex InvalidLittleYuRegex();
        [GeneratedRegex("(?<![きしちにひみりぎじぴびキシチニヒミリギジピビ゜])ょ")]
        private static partial Regex InvalidLittleYoRegex();
        [GeneratedRegex("(?<![くぐつふクグツフ])ぁ")]
        private static partial Regex InvalidLittleARegex();
        [GeneratedRegex("(?<![うくぐすつてふずでウクグスツテフズデ])ぃ")]
        private static partial Regex InvalidLittleIRegex();
        [GeneratedRegex("(?<![とどトド])ぅ")]
        private static partial Regex InvalidLittleURegex();
        [GeneratedRegex("(?<![うきくぐしちつにひみりぎじぴびウキクグシチツニヒミリギジピビふフいイ゜])ぇ")]
        private static partial Regex InvalidLittleERegex();
        [GeneratedRegex("(?<![うくぐつふウクグツフ])ぉ")]
        private static partial Regex InvalidLittleORegex();
        [GeneratedRegex("(?<![きしちにひみりぎじぴびキシチニヒミリギジピビ゜])ャ")]
        private static partial Regex InvalidKatakanaLittleYaRegex();
        [GeneratedRegex("(?<![きしちにひふみりぎじぴびキシチニヒフミリギジピビでてデテ゜])ュ")]
        private static partial Regex InvalidKatakanaLittleYuRegex();
        [GeneratedRegex("(?<![きしちにひみりぎじぴびキシチニヒミリギジピビ゜])ョ")]
        private static partial Regex InvalidKatakanaLittleYoRegex();
        [GeneratedRegex("(?<![くぐつふクグツフ])ァ")]
        private static partial Regex InvalidKatakanaLittleARegex();
        [GeneratedRegex("(?<![うくぐすつてふずでウクグスツテフズデ])ィ")]
        private static partial Regex InvalidKatakanaLittleIRegex();
        [GeneratedRegex("(?<![とどトド])ゥ")]
        private static partial Regex InvalidKatakanaLittleURegex();
        [GeneratedRegex("(?<![うきくぐしちつにひみりぎじぴびウキクグシチツニヒミリギジピビふフいイ゜])ェ")]
        private static partial Regex InvalidKatakanaLittleERegex();
        [GeneratedRegex("(?<![うくぐつふウクグツフ])ォ")]
        private static partial Regex InvalidKatakanaLittleORegex();
        [GeneratedRegex("　")]
        private static partial Regex FullWidthSpaceRegex();
        /// <summary>
        /// 数字へのエスケープ文字処理とカウンターの工数を減らすため、NUMと完全一致するパターンのみ選択
        /// </summary>
        /// <returns></returns>
        [GeneratedRegex("<(NUMK?) VAL=([0-9]+(\\.[0-9]+)*)( COUNTER=(.*?))?>")]
        private static partial Regex NumTagRegex();
        /// <summary>
        /// Mirrors NumTagRegex group for group (1 kind, 2 value, 5 counter), so both converters
        /// read the same indexes.
        /// </summary>
        [GeneratedRegex("「(数桁?)＝([0-9]+(\\.[0-9]+)*)(単＝(.*?))?」")]
        private static partial Regex EscapedNumTagRegex();
        /// <summary>
        /// The lookbehind skips morae already marked. The lookahead allows one '+' or 'っ' between
        /// the mora and the following voiceless mora, and it accepts palatalized morae such as "しゃ"
        /// as that next mora.
        /// </summary>
        [GeneratedRegex("(?<!_)([きくすひふぴぷしちつ]|すぃ|てぃ|とぅ|しゅ|ちゅ|つぃ|ふぃ|[キクスヒフピプシチツ]|スィ|ティ|トゥ|シュ|チュ|ツィ|フィ)(?=[+っ]?([かきくけこさしすせそたちつてとはひふへほぱぴぷぺぽカキクケコサシスセソタチツテトハヒフヘホパピプペポ]|[きしちひぴ][ゃゅょ]|[キシチヒピ][ャュョ]))", RegexOptions.Compiled)]
        private static partial Regex MuseikaTargetRegex();
        /// <summary>
        /// '$' without multiline matches only at the end of the whole string or before a final
        /// newline.
        /// </summary>
        [GeneratedRegex("(?<=[でまデマ])す(?=。?$)")]
        private static partial Regex SuOfDesuMasuRegex();
        /// <summary>
        /// The lookbehind needs an earlier '_' with no '/', '、' or '。' in between, so a new phrase
        /// starts a fresh devoicing count.
        /// </summary>
        [GeneratedRegex("(?<=_[^/、。]*)_(.[ぃぅゃゅょィゥャュョ]?)")]
        private static partial Regex PostMuseikaMuseikaSymbolRegex();
        [GeneratedRegex("(?<=[くぐクグ])ぁ")]
        private static partial Regex InvalidLittleAV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ァ")]
        private static partial Regex InvalidKatakanaLittleAV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ぃ")]
        private static partial Regex InvalidLittleIV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ィ")]
        private static partial Regex InvalidKatakanaLittleIV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ぇ")]
        private static partial Regex InvalidLittleEV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ェ")]
        private static partial Regex InvalidKatakanaLittleEV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ぉ")]
        private static partial Regex InvalidLittleOV1_7Regex();
        [GeneratedRegex("(?<=[くぐクグ])ォ")]
        private static partial Regex InvalidKatakanaLittleOV1_7Regex();
        [GeneratedRegex("(?<=[ふフ])ゅ")]
        private static partial Regex InvalidLittleYuV1_7Regex();
        [GeneratedRegex("(?<=[ふフ])ュ")]
        private static partial Regex InvalidKatakanaLittleYuV1_7Regex();
        /// <summary>
        /// Mixed runs count too: "+/" collapses to "+", its first character.
        /// </summary>
        [GeneratedRegex("[+/]{2,}")]
        private static partial Regex DuplicateSeparatorRegex();
        [GeneratedRegex("^[/+;]+", RegexOptions.Multiline)]
        private static partial Regex StartWithSeparatorRegex();
        [GeneratedRegex("[/+]$")]
        private static partial Regex EndWithSeparatorRegex();
        [GeneratedRegex("[+/;]+(?=[っッ])")]
        private static partial Regex PreSokuonSeparatorRegex();
        [GeneratedRegex("(?<=[っッ])[+/;]+")]
        private static partial Regex PostSokuonSeparatorRegex();
        [GeneratedRegex("[/+;]+(?=[、。,.？?])")]
        private static partial Regex PrePunctuationMarkSeparatorRegex();
        [GeneratedRegex("(?<=[、。,.？?])[/+;]+")]
        private static partial Regex PostPunctuationMarkSeparatorRegex();
    }
}
