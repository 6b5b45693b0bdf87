/*
 * Converts a spelled English word into a kana reading by scanning it from left to right. At each
 * position it tries an ordered chain of replacement rules until one accepts. ApplyRules owns the
 * scan and the output StringBuilder. ApplySingleRule walks the Rules chain, which puts the
 * word-ending list first and then the per-letter lists in alphabetical order, and hands the
 * builder to the first rule whose CanInvoke succeeds. The count returned by that rule's Invoke
 * decides how far the scan moves, and zero or no match advances one character. The rule lists are
 * static and shared by every call, and their order, within and across lists, decides which reading
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace YukkuriMovieMaker.KanjiToYomi.Etc.PhonicsRules
{
    /// <summary>
    /// Holds no per-call state. The only fields are the static rule lists, which every call shares,
    /// and the code here only reads them and never adds or removes entries after initialisation.
    /// </summary>
    internal static class PhonicsRules
    {
        /// <summary>
        /// Gives the priority order of every rule: endOfWords first, then the lists a to z by
        /// letter. This differs from the order in which the fields are declared, where the vowel
        /// lists a, i, u, e, o come first. ApplySingleRule stops at the first match, so a rule
        /// earlier in this chain beats any later one at the same position, whichever letter list it
        /// sits in.
        /// </summary>
        private static IEnumerable<IReplaceRule> Rules
        {
            // Each access builds a fresh lazy Concat chain over 27 lists. Concat copies nothing,
            // so enumeration reads the live List instances in place.
            get
            {
                // Keeping endOfWords at the head lets its multi-letter suffix rules be tried
                // before single-letter fallbacks such as Transform("t") or Replace("a"). If it
                // moved later, those fallbacks would be tried first and could claim the position.
                return endOfWords
                    .Concat(a)
                    .Concat(b)
                    .Concat(c)
                    .Concat(d)
                    .Concat(e)
                    .Concat(f)
                    .Concat(g)
                    .Concat(h)
                    .Concat(i)
                    .Concat(j)
                    .Concat(k)
                    .Concat(l)
                    .Concat(m)
                    .Concat(n)
                    .Concat(o)
                    .Concat(p)
                    .Concat(q)
                    .Concat(r)
                    .Concat(s)
                    .Concat(t)
                    .Concat(u)
                    .Concat(v)
                    .Concat(w)
                    .Concat(x)
                    .Concat(y)
                    .Concat(z);
            }
        }

        /// <summary>
        /// Holds the suffix and word-ending rules that outrank every letter list. Entries give a
        /// pattern, and most types also give a kana reading. ShortVowelSkippingRule,
        /// AfterConsonantEndOfWord and EndOfWord add a number followed by a list of suffix strings,
        /// and the three argument-less rules lead the list. "ssives" sits before "ssive", so the
        /// longer form is tried first at the same start. The two "tua" entries share pattern and
        /// number and differ only in kana and suffix list. The closing Replace("dge") is the only
        /// plain Replace in this list.
        /// </summary>
        private static readonly List<IReplaceRule> endOfWords = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Single rule
            //-------------------------------------------------
            new SRule(),

            //-------------------------------------------------
            //ing
            //-------------------------------------------------
            new GnRule(),

            //-------------------------------------------------
            //ed
            //-------------------------------------------------
            new EdRule(),

            //-------------------------------------------------
            //add "っ" sound after short vowel next consonant.
            //
            // ex) tipの PP をそのまま発音すると”てぃぷ” ではなく “てぃっぷ”になるので専用の処理が必要
            //-------------------------------------------------
            new ShortVowelSkippingRule("p", 0, "", "s"),
            new ShortVowelSkippingRule("t", 0, "", "s"),
            new ShortVowelSkippingRule("x", 0, "","es"),
            new ShortVowelSkippingRule("c", 0, "", "s"),
            new ShortVowelSkippingRule("pp", 1,"er", "ers", "ing", "ings", "ed", "y", "ies", "le", "les"),
            new ShortVowelSkippingRule("ck", 1, "", "s", "er", "ers", "ing", "ings", "ed", "y", "ies", "le", "les", "ness", "ler", "lers", "less", "ling", "lings"),
            new ShortVowelSkippingRule("tch", 1, "", "es", "er", "ers", "ing", "ings", "ed", "y", "ies", "le", "les", "ness", "iness"),
            new ShortVowelSkippingRule("sh", 0, "", "es", "er", "ers", "ing", "ings", "ed", "y", "ies", "ment", "ments"),
            new AfterConsonantEndOfWord("ik", "い", 1, "", "s"),
            new EndOfWord("bt", "", 1, "", "s", "or", "ors", "er", "ers", "fully", "ing", "ings", "ed", "able", "ables", "le", "les", "lety", "leties", "ly"),
            new EndOfWord("ud", "あっ",1, "", "s", "able", "ables"),

            //-------------------------------------------------
            //Other
            //-------------------------------------------------
            new EndOfWordReplace("ssives", "っしぶす"),
            new EndOfWord("ssive", "っしぶ", 5, "", "ly", "lies", "ness"),
            new EndOfWord("ssion", "っしょ", 4, "", "s", "er", "ers", "al", "als", "aire", "ate", "ism", "ist", "ists", "istic", "ary", "aries", "alism", "alisms", "ally", "allies", "ing", "ings", "able", "ables"),
            new EndOfWord("tion", "しょ", 3, "", "s", "al", "als", "ally", "allies", "allize", "allizes", "ary", "aries", "ism", "isms", "ist", "ists", "able", "ables", "ing", "ings", "ed", "er", "ers", "ate", "ates", "ately", "atelies"),
            new EndOfWord("ous", "あす", 3, "", "ly", "lies", "ness", "ed", "eds"),
            new EndOfWord("us", "あす", 2, "", "ly", "lies", "ness", "ed", "eds"),
            new EndOfWord("cion", "しょ", 3, "", "s", "ado", "able", "ables"),
            new EndOfWord("cien", "しぇん", 4, "t", "tly", "ts", "tious", "tific"),
            new EndOfWord("ower", "あわー", 4, "", "s"),
            new EndOfWord("cieve", "しー", 3, "", "r"),
            new EndOfWord("fy", "ふぁい", 2, "", "s", "ing", "ings"),
            new EndOfWordReplace("fied", "ファイド"),
            new EndOfWordReplace("re", "あー"),
            new EndOfWordReplace("se", "ず"),
            new EndOfWordReplace("ze", "ず"),
            new EndOfWordReplace("fy", "ふぁい"),
            new EndOfWordReplace("sis", "しす"),
            new EndOfWordReplace("ah", "あ"),
            new EndOfWordReplace("ih", "い"),
            new EndOfWordReplace("uh", "あ"),
            new EndOfWordReplace("eh", "え"),
            new EndOfWordReplace("oh", "お"),
            new EndOfWordReplace("tory", "とりー"),
            new EndOfWordReplace("te", "と"),
            new EndOfWord("tua", "ちゅあ", 3, "l", "ls", "lly", "ry", "lisation", "lise", "lised", "lities", "lity", "lization", "lize", "rial", "ries"),
            new EndOfWord("tua", "ちゅえい", 3, "te", "tes", "ted", "ting", "tings", "tion", "tions", "tor", "tors"),
            new EndOfWord("satio", "ぜいしょ", 5, "n", "ns"),
            new EndOfWordReplace("ses", "ぜす"),
            new EndOfWordReplace("cer", "さー"),
            new EndOfWordReplace("cers", "さーず"),

            //「dge」はおそらく語尾のみでしか使われない
            new Replace("dge", "っじ"),
        };


        /// <summary>
        /// Every pattern here begins with 'a', ordered from most specific to least, with the bare
        /// Replace("a") last as the fallback. Word-end forms ("ally", "arry", "ary", "arer",
        /// "ange", "anges") precede the general digraphs, and "air" is checked before "ar" so the
        /// three-letter spelling gets the first chance. In both VowelGuard entries here, as in
        /// every VowelGuard in this file, the number equals the length of the wrapped pattern: 3
        /// for "air" and 2 for "ar".
        /// </summary>
        private static readonly List<IReplaceRule> a = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //A vowel can appear only once at the end.
            //The second and subsequent vowels are silent.
            //-------------------------------------------------
            new EndOfWordUniqueVowel('a'),

            //-------------------------------------------------
            //ally
            //
            //ex) reallly
            //-------------------------------------------------
            new EndOfWordReplace("ally", "ありー"),
            new EndOfWordReplace("arry", "ありー"),

            //-------------------------------------------------
            //ar
            //
            //ex) librarry
            //-------------------------------------------------
            new EndOfWordReplace("ary", "ありー"),

            //-------------------------------------------------
            //arer
            //-------------------------------------------------
            new EndOfWordReplace("arer", "あらー"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("ange", "えんじ"),
            new EndOfWordReplace("anges", "えんじず"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new StartOfWord("aero", "えあろ"),
            new VowelGuard(3, new Replace("air", "えあー")),
            new VowelGuard(2, new Replace("ar", "あー")),

            new Replace("au", "おー"),
            new Replace("aw", "おー"),

            //Long 'a' sound
            new Replace("ai", "えい"),
            new Replace("ay", "えい"),

            //Long 'a' sound
            new SilentE('a', "えい"),

            //Normal
            new Replace("a", "あ"),
        };


        /// <summary>
        /// Every pattern here begins with 'i'. "igh" and "ire" precede the guarded "ir", and "ieu"
        /// and "iew" precede "ie", so longer spellings get the first try over shorter ones with the
        /// same start. The word-end "irer" is listed ahead of "ire". Replace("i", "い") is the
        /// last-resort reading.
        /// </summary>
        private static readonly List<IReplaceRule> i = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //A vowel can appear only once at the end.
            //The second and subsequent vowels are silent.
            //
            //ex) BlingBling
            //-------------------------------------------------
            new EndOfWordUniqueVowel('i'),

            //-------------------------------------------------
            //irer
            //-------------------------------------------------
            new EndOfWordReplace("irer", "あいあらー"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) sight
            //-------------------------------------------------
            new Replace("igh", "あい"),
            new Replace("ire", "あいあー"),
            new VowelGuard(2, new Replace("ir", "あー")),
            new Replace("ieu", "ゆー"),
            new Replace("iew", "ゆー"),

            //Long 'e' sound
            new Replace("ie", "いー"),

            //Long 'i'sound
            new Replace("ie", "あい"),

            //Long 'i'sound
            new SilentE('i', "あい"),

            //Normal
            new Replace("i", "い"),
        };


        /// <summary>
        /// Every pattern here begins with 'u'. The word-end "urer" is tried before the guarded
        /// "ur", then "ui" and "ue". SilentE('u') supplies ゆー ahead of the fallback, which reads a
        /// plain 'u' as あ, not う.
        /// </summary>
        private static readonly List<IReplaceRule> u = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //A vowel can appear only once at the end.
            //The second and subsequent vowels are silent.
            //
            //ex) beauuutiful ex) youuuuu
            //-------------------------------------------------
            new EndOfWordUniqueVowel('u'),

            //-------------------------------------------------
            //urer
            //-------------------------------------------------
            new EndOfWordReplace("urer","ゆらー"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) courage
            //-------------------------------------------------
            new VowelGuard(2, new Replace("ur", "あー")),
            new Replace("ui", "うー"),
            new Replace("ue", "うー"),

            //Long 'u' sound
            new SilentE('u', "ゆー"),

            //Normal
            new Replace("u", "あ"),
        };


        /// <summary>
        /// Every pattern here begins with 'e'. The word-end forms "ering" and "erer" come first.
        /// After them, "ear" precedes "ea", "eer" precedes "ee", and "ered" precedes the guarded
        /// "er", keeping each longer spelling ahead of the shorter one it starts with. A plain 'e'
        /// falls through to Replace("e", "え") at the end.
        /// </summary>
        private static readonly List<IReplaceRule> e = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //A vowel can appear only once at the end.
            //The second and subsequent vowels are silent.
            //
            //ex) BeeeeeTid
            //-------------------------------------------------
            new EndOfWordUniqueVowel('e'),

            //-------------------------------------------------
            //ering
            //-------------------------------------------------
            new EndOfWordReplace("ering", "ありんぐ"),

            //-------------------------------------------------
            //erer
            //-------------------------------------------------
            new EndOfWordReplace("erer","あらー"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) dead
            //-------------------------------------------------
            new Replace("ear", "いやー"),
            new Replace("ea", "いー"),

            new Replace("ea", "え"),

            //Special reading
            //
            //ex)engineer
            //"うぇー"ではなく "いあー”となる
            new Replace("eer", "いあー"),

            //Long 'e' sound
            new Replace("ee", "いー"),

            //Special reading
            new Replace("ered", "あーど"),

            //er
            new VowelGuard(2, new Replace("er", "あー")),

            new Replace("ew", "ゆー"),
            new Replace("ey", "いー"),

            //Long 'e' sound
            new SilentE('e', "いー"),

            //Normal
            new Replace("e", "え"),
        };


        /// <summary>
        /// The largest vowel list, and the only one that contains Transform entries ("ost" and
        /// "ook"). The end forms "ours", "our", "ors", "orer" and "osted" come first. After them,
        /// "osted" precedes "ost", "ore" precedes both "or" rules, "ough" and "our" precede "ou",
        /// and "ook" precedes "oo", so in each pair the longer spelling is tried first. Of the two
        /// guarded "or" rules, the word-end one reading あー is listed ahead of the general one
        /// reading おー.
        /// </summary>
        private static readonly List<IReplaceRule> o = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //A vowel can appear only once at the end.
            //The second and subsequent vowels are silent.
            //
            //ex) WooooTooo
            //-------------------------------------------------
            new EndOfWordUniqueVowel('o'),

            //-------------------------------------------------
            //ours
            //-------------------------------------------------
            new EndOfWordReplace("ours","あーず"),
            new EndOfWordReplace("our","あー"),
            new EndOfWordReplace("ors","あーず"),

            new EndOfWordReplace("orer","おあらー"),

            new EndOfWordReplace("osted","おすてぃど"),
            new Transform("ost", "おすと", "おすた", "おつてぃ", "おすとぅ", "おすて", "おすと", "おすちゅ"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) more
            //-------------------------------------------------
            new Replace("ore", "おあー"),
            new VowelGuard(2, new EndOfWordReplace("or", "あー")),
            new VowelGuard(2, new Replace("or", "おー")),
            new Replace("ough", "おう"),
            new Replace("our", "あわー"),
            new Replace("ou", "あう"),
            new Replace("ou", "あ"),
            new Replace("ow", "おー"),
            new Replace("ow", "あう"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new Replace("oy", "おい"),

            new Transform("ook", "うっく", "うっか", "うっき", "うっく", "うっけ", "うっこ", "うっきゃ"),

            //-------------------------------------------------
            //oo
            //-------------------------------------------------
            new Replace("oo", "うー"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) soil
            //-------------------------------------------------
            new Replace("oi", "おい"),
            new Replace("oa", "おー"),
            new Replace("oe", "おー"),

            //-------------------------------------------------
            //Long 'o' sound
            //-------------------------------------------------
            new SilentE('o', "おー"),

            //-------------------------------------------------
            //Normal
            //-------------------------------------------------
            new Replace("o", "お"),
        };


        /// <summary>
        /// Doubled "bb" is listed before single "b" with identical readings. In most Transforms in
        /// this file, the seven kana run in this order: the bare consonant, then the あ, い, う, え and
        /// お rows, then a ゅ form, as the kana here show.
        /// </summary>
        private static readonly List<IReplaceRule> b = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //bb
            //-------------------------------------------------
            new Transform("bb", "ぶ", "ば", "び", "ぶ", "べ", "ぼ", "びゅ"),


            //-------------------------------------------------
            //Normal
            //-------------------------------------------------
            new Transform("b", "ぶ", "ば", "び", "ぶ", "べ", "ぼ", "びゅ"),
        };

        /// <summary>
        /// Order matters several times here. StartOfWord("cy") comes before the general
        /// Replace("cy"), EndOfWordReplace("ce") comes before Replace("ce"), and
        /// EndOfWordReplace("cine") comes before Replace("ci"), so the more restricted form is
        /// always tried first. The digraphs "cc", "ch" and "ck" precede the bare Transform("c"),
        /// which is the fallback. "cc" departs from the usual row layout and uses か in its う slot.
        /// </summary>
        private static readonly List<IReplaceRule> c = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //cy sound when starting with "cy"
            //
            //ex) cyber
            //-------------------------------------------------
            new StartOfWord("cy", "さい"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("cious", "しゃす"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) accept
            //-------------------------------------------------
            new Transform("cc", "く", "か", "くし", "か", "くせ", "こ", "きゅ"),

            //-------------------------------------------------
            //Special reading
            //
            //ex)check
            //-------------------------------------------------
            new Transform("ch", "ち", "ちゃ", "ち", "ちゅ", "ちぇ", "ちょ", "ちゅ"),

            //-------------------------------------------------
            //ck sound
            //
            //ex)check
            //-------------------------------------------------
            new Transform("ck", "く", "か", "き", "く", "け", "こ", "きゅ"),

            //-------------------------------------------------
            //ce sound at end of word
            //
            //ex)face
            //-------------------------------------------------
            new EndOfWordReplace("ce", "す"),

            //-------------------------------------------------
            //Use "SE" sound if not at end of word
            //-------------------------------------------------
            new Replace("ce", "せ"),

            //-------------------------------------------------
            //Special reading
            //
            //ex)cine
            //-------------------------------------------------
            new EndOfWordReplace("cine", "さいん"),

            //-------------------------------------------------
            //ci sound in other cases
            //-------------------------------------------------
            new Replace("ci", "し"),

            //-------------------------------------------------
            //cy in all other cases
            //-------------------------------------------------
            new Replace("cy", "しー"),

            //-------------------------------------------------
            //Normal
            //-------------------------------------------------
            new Transform("c", "く", "か", "き", "く", "け", "こ", "きゅ"),
        };

        /// <summary>
        /// "dulent" is tried before "dule", and the digraphs "dj" and "dd" precede the bare
        /// Transform("d"). "dd" and "d" carry identical readings.
        /// </summary>
        private static readonly List<IReplaceRule> d = new List<IReplaceRule>
        {
            new Replace("dulent", "じゅれんと"),
            new Replace("dule", "じゅーる"),
            new Replace("duler", "じゅーら"),
            new Replace("dules", "じゅーるず"),
            new Transform("dj", "じ", "じゃ", "じ", "じゅ", "じぇ", "じょ", "じゅ"),
            new Transform("dd", "ど", "だ", "でぃ", "どぅ", "で", "ど", "でゅ"),
            new Transform("d", "ど", "だ", "でぃ", "どぅ", "で", "ど", "でゅ"),
        };

        /// <summary>
        /// Transform("form") is tried before "ff" and "f", so the whole string "form" has its own
        /// seven readings built on ふぉー. "ff" and "f" share the ふぁ row and use ひゅ in the ゅ slot.
        /// </summary>
        private static readonly List<IReplaceRule> f = new List<IReplaceRule>
        {
            new Transform("form", "ふぉーむ", "ふぉーま", "ふぉーみ", "ふぉーむ", "ふぉーめ", "ふぉーも", "ふぉーみゅ"),
            new Transform("ff", "ふ", "ふぁ", "ふぃ", "ふ", "ふぇ", "ふぉ", "ひゅ"),
            new Transform("f", "ふ", "ふぁ", "ふぃ", "ふ", "ふぇ", "ふぉ", "ひゅ"),
        };

        /// <summary>
        /// Word-end forms come first (the "gm", "gy", "ge", "gion" and "gia" families), followed by
        /// the "gh" Transform. The first reading of "gh" is the empty string, and it is the only
        /// Transform in this file with an empty first entry. The soft readings for "ge" and "gi"
        /// are wrapped in VowelGuard(2, ...) and sit after "gg" but before the hard-g fallback
        /// Transform("g").
        /// </summary>
        private static readonly List<IReplaceRule> g = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Word ends with "gm"
            //
            //ex) diaphragm
            //-------------------------------------------------
            new EndOfWordReplace("gm", "む"),

            new EndOfWordReplace("gms", "むす"),

            //-------------------------------------------------
            //gy sound at end of word
            //-------------------------------------------------
            new EndOfWordReplace("gy", "じー"),
            new EndOfWordReplace("gic", "じっく"),
            new EndOfWordReplace("gical", "じかる"),
            new EndOfWordReplace("gically", "じかりー"),

            //------------------------------------
            // Need to read as "じ"
            //
            //ex)village
            //------------------------------------
            new EndOfWordReplace("ge", "じ"),
            new EndOfWordReplace("gious", "じゃす"),
            new EndOfWordReplace("gies", "じーず"),

            //------------------------------------
            // gion
            //------------------------------------
            new EndOfWordReplace("gion", "じょん"),
            new EndOfWordReplace("gions", "じょんす"),
            new EndOfWordReplace("gionist", "じょにすと"),
            new EndOfWordReplace("gia", "じお"),
            new EndOfWordReplace("gian", "じあん"),


            //-------------------------------------------------
            //Special reading
            //
            //ex)sigh
            //-------------------------------------------------
            new Transform("gh", "", "が", "ぎ", "ぐ", "げ", "ご", "ぎゅ"),

            //-------------------------------------------------
            //gg
            //-------------------------------------------------
            new Transform("gg", "ぐ", "が", "ぎ", "ぐ", "げ", "ご", "ぎゅ"),

            //-------------------------------------------------
            //Specification in case it occurs in the middle of a word
            //
            //ex)angel
            //-------------------------------------------------
            new VowelGuard(2, new Replace("ge", "じぇ")),
            new VowelGuard(2, new Replace("gi", "じ")),

            //-------------------------------------------------
            //Normal gu sound
            //-------------------------------------------------
            new Transform("g", "ぐ", "が", "ぎ", "ぐ", "げ", "ご", "ぎゅ"),
        };

        /// <summary>
        /// The digraphs ending in 'h' ("ch", "gh", "ph", "rh", "sh", "th", "wh") are in the lists
        /// of their first letter. This single Transform, on the は row with ふ as its bare form,
        /// covers the other 'h' positions.
        /// </summary>
        private static readonly List<IReplaceRule> h = new List<IReplaceRule>
        {
            new Transform("h", "ふ", "は", "ひ", "ふ", "へ", "ほ", "ひゅ"),
        };

        /// <summary>
        /// A single Transform covers 'j', and its seven readings are the same as those of "dj" in
        /// list d.
        /// </summary>
        private static readonly List<IReplaceRule> j = new List<IReplaceRule>
        {
            new Transform("j", "じ", "じゃ", "じ", "じゅ", "じぇ", "じょ", "じゅ"),
        };

        /// <summary>
        /// "kn" is tried before "k" and reads on the な row, with exactly the kana used by list n.
        /// </summary>
        private static readonly List<IReplaceRule> k = new List<IReplaceRule>
        {
            new Transform("kn", "ん", "な", "に", "ぬ", "ね", "の", "にゅ"),
            new Transform("k", "く", "か", "き", "く", "け", "こ", "きゅ"),
        };

        /// <summary>
        /// The word-end forms "lle", "lles", "le" and "les" come before the doubled and single
        /// Transforms. Both "ll" and "l" use the ら row with る as the bare form.
        /// </summary>
        private static readonly List<IReplaceRule> l = new List<IReplaceRule>
        {
            new EndOfWordReplace("lle", "る"),
            new EndOfWordReplace("lles", "るず"),
            new EndOfWordReplace("le", "る"),
            new EndOfWordReplace("les", "るず"),
            new Transform("ll", "る", "ら", "り", "る", "れ", "ろ", "りゅ"),
            new Transform("l", "る", "ら", "り", "る", "れ", "ろ", "りゅ"),
        };

        /// <summary>
        /// The word-end patterns "mn" and "mb" and their variants come first. Then come "mm", the
        /// StartOfWardGuard-wrapped "mn", and the word-end "ms" and "m", with Transform("m") last.
        /// The word-end "m" reading む is listed ahead of Transform("m"), whose bare form is ん,
        /// while "mm" keeps む as its bare form.
        /// </summary>
        private static readonly List<IReplaceRule> m = new List<IReplaceRule>
        {
            //-------------------------------------------------
            // Word end
            //-------------------------------------------------
            new EndOfWordReplace("mn", "む"),
            new EndOfWordReplace("mns", "むず"),
            new EndOfWordReplace("mb", "む"),
            new EndOfWordReplace("mbs", "むす"),
            new EndOfWordReplace("mbing", "みんぐ"),
            new EndOfWordReplace("mbed", "むど"),
            new EndOfWordReplace("mber", "まー"),

            //-------------------------------------------------
            // mm
            //-------------------------------------------------
            new Transform("mm", "む", "ま", "み", "む", "め", "も", "みゅ"),

            new StartOfWardGuard(new Transform("mn", "ん", "な", "に", "ぬ", "ね", "の", "にゅ")),

            new EndOfWordReplace("ms", "むず"),

            //-------------------------------------------------
            // Word end
            //-------------------------------------------------
            new EndOfWordReplace("m", "む"),

            //-------------------------------------------------
            // Normal
            //-------------------------------------------------
            new Transform("m", "ん", "ま", "み", "む", "め", "も", "みゅ"),
        };

        /// <summary>
        /// "nn" precedes "n", and the two share the な row and the bare form ん.
        /// </summary>
        private static readonly List<IReplaceRule> n = new List<IReplaceRule>
        {
            new Transform("nn", "ん", "な", "に", "ぬ", "ね", "の", "にゅ"),
            new Transform("n", "ん", "な", "に", "ぬ", "ね", "の", "にゅ"),
        };

        /// <summary>
        /// The word-initial "psy" is tried before the StartOfWardGuard-wrapped "ps", so the
        /// three-letter start gets the first chance at the same position. After them come "ph" on
        /// the ふぁ row, then "pp", then the bare "p" fallback.
        /// </summary>
        private static readonly List<IReplaceRule> p = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Word beginning is "psy"
            //
            //ex) psychology
            //-------------------------------------------------
            new StartOfWord("psy", "さい"),

            //-------------------------------------------------
            //ps
            //-------------------------------------------------
            new StartOfWardGuard(new Transform("ps", "す", "さ", "し", "す", "せ", "そ", "しゅ")),

            //-------------------------------------------------
            //ph
            //
            //ex) phra
            //-------------------------------------------------
            new Transform("ph", "ふ", "ふぁ", "ふぃ", "ふ", "ふぇ", "ふぉ", "ひゅ"),

            //-------------------------------------------------
            //pp
            //-------------------------------------------------
            new Transform("pp", "ぷ", "ぱ", "ぴ", "ぷ", "ぺ", "ぽ", "ぴゅ"),

            //------------------------------------------------
            //Normal
            //------------------------------------------------
            new Transform("p", "ぷ", "ぱ", "ぴ", "ぷ", "ぺ", "ぽ", "ぴゅ"),
        };

        /// <summary>
        /// The StartOfWardGuard-wrapped "qu" is checked before bare "q". Its readings carry the u
        /// inside the kana (くわ, くい, くうぇ), while "q" alone uses the plain か row.
        /// </summary>
        private static readonly List<IReplaceRule> q = new List<IReplaceRule>
        {
            //------------------------------------------------
            //qu
            //
            //ex) 「quarter」→「くわーたー」
            //------------------------------------------------
            new StartOfWardGuard(new Transform("qu", "く", "くわ", "くい", "くう", "くうぇ", "くうぉ", "きゅ")),

            //------------------------------------------------
            //Normal
            //------------------------------------------------
            new Transform("q", "く", "か", "き", "く", "け", "こ", "きゅ"),
        };

        /// <summary>
        /// StartOfWord("re") and StartOfWordTransform("rh") come first, then "rr" and "r". The bare
        /// form for 'r' is あー, the same long reading produced by the guarded "ar", "er", "ir" and
        /// "ur" rules.
        /// </summary>
        private static readonly List<IReplaceRule> r = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Starts with the letter "re"
            //
            //ex) repeat
            //-------------------------------------------------
            new StartOfWord("re", "り"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) rhythm
            //-------------------------------------------------
            new StartOfWordTransform("rh", "あー", "ら", "り", "る", "れ", "ろ", "りゅ"),

            //------------------------------------------------
            //rr
            //------------------------------------------------
            new Transform("rr", "あー", "ら", "り", "る", "れ", "ろ", "りゅ"),

            //------------------------------------------------
            //Normal
            //------------------------------------------------
            new Transform("r", "あー", "ら", "り", "る", "れ", "ろ", "りゅ"),
        };

        /// <summary>
        /// The word-end "sm" comes first, then the "sion" Transform, the StartOfWardGuard-wrapped
        /// "sch", and finally "sh", "ss" and "s". "sch" has しゅ as its bare form and しゅー in its ゅ
        /// slot, while its other five readings are す-based (すか, すき and so on).
        /// </summary>
        private static readonly List<IReplaceRule> s = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //sm (語尾)
            //-------------------------------------------------
            new EndOfWordReplace("sm", "ずむ"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) pension
            //-------------------------------------------------
            new Transform("sion", "じょん", "じょな", "じょに", "じょぬ", "じょね", "じょの", "じょにゅ"),

            //-------------------------------------------------
            //sch
            //-------------------------------------------------
            new StartOfWardGuard(new Transform("sch", "しゅ", "すか", "すき", "すく", "すけ", "すこ", "しゅー")),

            //-------------------------------------------------
            //Normal
            //-------------------------------------------------
            new Transform("sh", "しゅ", "しゃ", "し", "しゅ", "しぇ", "しょ", "しゅ"),
            new Transform("ss", "す", "さ", "し", "す", "せ", "そ", "しゅ"),
            new Transform("s", "す", "さ", "し", "す", "せ", "そ", "しゅ"),
        };
        /// <summary>
        /// The "ture" family and the other word endings come first, then "tch", "th", "tt" and "t".
        /// "tch" is tried before "th", so the three-letter spelling gets the first chance. "th"
        /// uses the さ row, and "t" and "tt" fill their い and ゅ slots with てぃ and ちゅ.
        /// </summary>
        private static readonly List<IReplaceRule> t = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Special reading
            //
            //ex)nature
            //-------------------------------------------------
            new EndOfWordReplace("ture","ちゃー"),

            new EndOfWordReplace("tures","ちゃーず"),

            new EndOfWordReplace("turess","ちゃーれす"),

            new EndOfWordReplace("tured","ちゃーど"),

            new EndOfWordReplace("turer","ちゃーらー"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("tis", "てぃす"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("sis", "しす"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("tious", "しゃす"),

            //-------------------------------------------------
            //"the" is a "ず" sound if "the" comes at the end of a word.
            //-------------------------------------------------
            new EndOfWordReplace("the", "ず"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new EndOfWordReplace("tted", "てぃど"),

            //-------------------------------------------------
            //Special reading
            //
            //ex)match
            //-------------------------------------------------
            new Transform("tch", "ち", "ちゃ", "ち", "ちゅ", "ちぇ", "ちょ", "ちゅ"),

            //-------------------------------------------------
            //Special reading
            //-------------------------------------------------
            new Transform("th", "す", "さ", "し", "す", "せ", "そ", "しゅ"),

            //-------------------------------------------------
            //tt
            //-------------------------------------------------
            new Transform("tt", "と", "た", "てぃ", "とぅ", "て", "と", "ちゅ"),

            //-------------------------------------------------
            //Normal
            //-------------------------------------------------
            new Transform("t", "と", "た", "てぃ", "とぅ", "て", "と", "ちゅ"),
        };

        /// <summary>
        /// The word-end forms "ve", "ves", "vement" and "vements" precede the bare Transform("v"),
        /// which uses the ば row.
        /// </summary>
        private static readonly List<IReplaceRule> v = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //Only used to end a word
            //
            //ex) move
            //-------------------------------------------------
            new EndOfWordReplace("ve", "ぶ"),

            new EndOfWordReplace("ves", "ぶす"),

            new EndOfWordReplace("vement", "ぶめんと"),

            new EndOfWordReplace("vements", "ぶめんつ"),

            new Transform("v", "ぶ", "ば", "び", "ぶ", "べ", "ぼ", "びゅ"),
        };

        /// <summary>
        /// "wr" is first. "wor" and "war" sit before "wa", so each longer spelling is tried before
        /// the shorter one. "wh" and "w" follow with one shared set of readings, including ゆ in the
        /// ゅ slot.
        /// </summary>
        private static readonly List<IReplaceRule> w = new List<IReplaceRule>
        {
            //-------------------------------------------------
            //wr
            //-------------------------------------------------
            new Transform("wr", "あ", "ら", "り", "る", "れ", "ろ", "りゅ"),

            new Replace("wor", "わー"),

            new Replace("war", "うぉー"),

            new Replace("wa", "うぉ"),

            //-------------------------------------------------
            //Special reading
            //
            //ex) where
            //-------------------------------------------------
            new Transform("wh", "う", "わ", "うぃ", "う", "うぇ", "うぉ", "ゆ"),

            new Transform("w", "う", "わ", "うぃ", "う", "うぇ", "うぉ", "ゆ"),
        };

        /// <summary>
        /// The word-end "xious" is tried before the general Transform, whose bare reading for 'x'
        /// is two kana, くす.
        /// </summary>
        private static readonly List<IReplaceRule> x = new List<IReplaceRule>
        {
            new EndOfWordReplace("xious", "くしゃす"),
            new Transform("x", "くす", "くさ", "くし", "くす", "すせ", "くそ", "くしゅ"),
        };

        /// <summary>
        /// SilentE('y') leads, followed by YLongVowelRule and the word-end reading いー. The
        /// Transform comes last, with い as its bare form and や, い, ゆ, いえ, よ as its rows.
        /// </summary>
        private static readonly List<IReplaceRule> y = new List<IReplaceRule>
        {
            //------------------------------------
            //"abcyy"の語尾のようにy以外の母音が語尾にある場合は"いー"と読む
            //「古くは単独で用いられる場合も決まって語末で用いられる」とのこと
            //------------------------------------
            new SilentE('y', "あい"),

            //------------------------------------
            //「つめたい」でY(い)に長音が付いているのを検出。
            //------------------------------------
            new YLongVowelRule(),

            //------------------------------------
            //word ends in y
            //
            //ex) happy
            //------------------------------------
            new EndOfWordReplace("y", "いー"),

            //------------------------------------
            //Normal
            //------------------------------------
            new Transform("y", "い", "や", "い", "ゆ", "いえ", "よ", "ゆ"),
        };

        /// <summary>
        /// "zz" precedes "z", and both use the ざ row with じ in the い slot.
        /// </summary>
        private static readonly List<IReplaceRule> z = new List<IReplaceRule>
        {
            new Transform("zz", "ず", "ざ", "じ", "ず", "ぜ", "ぞ", "じゅ"),
            new Transform("z", "ず", "ざ", "じ", "ず", "ぜ", "ぞ", "じゅ"),
        };

        /// <summary>
        /// Builds the reading for one word. index walks the word, and each step asks
        /// ApplySingleRule for a rule at that index, then advances by the value returned. For
        /// example, if the rule at index 0 returns 3, the next attempt is at index 3, and if
        /// nothing matches there the scan moves to 4. An empty word skips the loop and yields an
        /// empty string. No case folding or trimming happens here, so the word reaches the rules
        /// exactly as given.
        /// </summary>
        public static string ApplyRules(string word)
        {
            // Each rule receives the whole word as a span together with the index, so it can look
            // at letters before and after the position without a substring being allocated at
            // every step.
            ReadOnlySpan<char> characters = word.AsSpan();

            // One builder is shared by every step for this word. Only the rules' Invoke methods
            // ever receive it, so all text in the result comes from them.
            StringBuilder builder = new StringBuilder();

            int index = 0;
            // The loop stops once index reaches or passes the length, so a rule that reports more
            // characters than remain still ends the scan.
            while (index < word.Length)
            {
                // newIndex is a step count, not an absolute position, and it is added to index
                // below.
                var newIndex = ApplySingleRule(builder, characters, index);
                // Zero means either that no rule matched or that the matching rule reported no
                // progress. In both cases the loop would otherwise retry the same index forever.
                if (newIndex == 0)
                {
                    // Forcing one step skips the character. When no rule matched, nothing was
                    // appended for that character. When a rule matched but returned zero, whatever
                    // it appended is kept.
                    newIndex = 1;
                }
                index += newIndex;
            }
            // The result is the Invoke outputs joined in scan order.
            return builder.ToString();
        }


        /// <summary>
        /// Tries the rules in Rules order at the given position and lets the first one whose
        /// CanInvoke accepts produce output, then returns that rule's Invoke result. Later rules
        /// are never consulted for that position. Because this method is public, any caller can
        /// drive a single step, but that caller then owns the index bookkeeping and must handle the
        /// zero result itself.
        /// </summary>
        public static int ApplySingleRule(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            // Rules is read again on every call, so each character position walks the chain from
            // endOfWords again. The cost per position grows with the number of rules that come
            // before the match.
            foreach (var rule in Rules)
            {
                // CanInvoke only tests the position and receives no builder, so here a rejected
                // rule has no access to the output.
                if (rule.CanInvoke(word, index))
                {
                    // Returning at once makes list order the tie-breaker. When two rules would
                    // both accept at a position, only the one reached first can be chosen.
                    return rule.Invoke(builder, word, index);
                }
            }

            // Zero signals that no rule matched, and ApplyRules turns it into a one-character
            // skip.
            return 0;
        }
    }
}
