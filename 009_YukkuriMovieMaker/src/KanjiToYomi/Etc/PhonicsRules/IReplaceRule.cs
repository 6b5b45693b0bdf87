using System;
using System.Linq;
using System.Text;

namespace YukkuriMovieMaker.KanjiToYomi.Etc.PhonicsRules
{
    /// <summary>
    /// One rule of the phonics table: CanInvoke says whether it matches at index, Invoke appends
    /// its reading and returns how many characters it consumed.
    /// </summary>
    internal interface IReplaceRule
    {
        bool CanInvoke(ReadOnlySpan<char> word, int index);
        int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index);
    }

    internal static class PhonicsChars
    {
        public static bool IsVowel(char c) => c is 'a' or 'i' or 'u' or 'e' or 'o';
        public static bool IsVowel(ReadOnlySpan<char> word, int index) => index >= 0 && index < word.Length && IsVowel(word[index]);
        public static bool IsConsonant(ReadOnlySpan<char> word, int index) => index >= 0 && index < word.Length && char.IsAsciiLetter(word[index]) && !IsVowel(word[index]);
        public static bool StartsWith(ReadOnlySpan<char> word, int index, string pattern) => index <= word.Length && word[index..].StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
        public static bool EndsWithAny(ReadOnlySpan<char> rest, string[] endings)
        {
            foreach (var ending in endings)
                if (rest.Equals(ending, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
    }

    /// <summary>Reads pattern wherever it stands.</summary>
    internal class Replace(string pattern, string reading) : IReplaceRule
    {
        public virtual bool CanInvoke(ReadOnlySpan<char> word, int index) => PhonicsChars.StartsWith(word, index, pattern);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(reading);
            return pattern.Length;
        }
    }

    /// <summary>Reads pattern only when it ends the word.</summary>
    internal class EndOfWordReplace(string pattern, string reading) : Replace(pattern, reading)
    {
        readonly int length = pattern.Length;
        public override bool CanInvoke(ReadOnlySpan<char> word, int index) => base.CanInvoke(word, index) && index + length == word.Length;
    }

    /// <summary>Reads pattern only when it begins the word.</summary>
    internal class StartOfWord(string pattern, string reading) : Replace(pattern, reading)
    {
        public override bool CanInvoke(ReadOnlySpan<char> word, int index) => index == 0 && base.CanInvoke(word, index);
    }

    /// <summary>
    /// Matches pattern followed by one of the endings up to the end of the word; appends reading and
    /// consumes only count characters, so the rest is read by the following rules.
    /// </summary>
    internal class EndOfWord(string pattern, string reading, int count, params string[] endings) : IReplaceRule
    {
        public virtual bool CanInvoke(ReadOnlySpan<char> word, int index) =>
            PhonicsChars.StartsWith(word, index, pattern) && PhonicsChars.EndsWithAny(word[(index + pattern.Length)..], endings);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(reading);
            return count;
        }
    }

    /// <summary>EndOfWord that also needs a consonant just before the pattern.</summary>
    internal class AfterConsonantEndOfWord(string pattern, string reading, int count, params string[] endings) : EndOfWord(pattern, reading, count, endings)
    {
        public override bool CanInvoke(ReadOnlySpan<char> word, int index) => PhonicsChars.IsConsonant(word, index - 1) && base.CanInvoke(word, index);
    }

    /// <summary>
    /// A consonant (pattern) read together with the vowel after it: base alone, or the a/i/u/e/o
    /// reading. Before a silent e (vowel, one consonant, final e) the vowel is long: a → e+い,
    /// i → a+い, u → yu+ー, e → i+ー, o → o+ー (make → めいく). A final e after a vowel earlier in
    /// the word is silent and is eaten with the consonant.
    /// </summary>
    internal class Transform(string pattern, string baseReading, string a, string i, string u, string e, string o, string yu) : IReplaceRule
    {
        public virtual bool CanInvoke(ReadOnlySpan<char> word, int index) => PhonicsChars.StartsWith(word, index, pattern);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            var next = index + pattern.Length;
            if (next + 1 == word.Length && word[next] == 'e' && word[..index].IndexOfAny("aiueoy") >= 0)
            {
                builder.Append(baseReading);
                return pattern.Length + 1;
            }
            if (next >= word.Length || !PhonicsChars.IsVowel(word[next]))
            {
                builder.Append(baseReading);
                return pattern.Length;
            }
            if (next + 3 == word.Length && PhonicsChars.IsConsonant(word, next + 1) && word[next + 2] == 'e')
            {
                builder.Append(word[next] switch { 'a' => e + "い", 'i' => a + "い", 'u' => yu + "ー", 'e' => i + "ー", _ => o + "ー" });
                return pattern.Length + 1;
            }
            builder.Append(word[next] switch { 'a' => a, 'i' => i, 'u' => u, 'e' => e, _ => o });
            return pattern.Length + 1;
        }
    }

    /// <summary>Transform only at the start of the word.</summary>
    internal class StartOfWordTransform(string pattern, string baseReading, string a, string i, string u, string e, string o, string yu) : Transform(pattern, baseReading, a, i, u, e, o, yu)
    {
        public override bool CanInvoke(ReadOnlySpan<char> word, int index) => index == 0 && base.CanInvoke(word, index);
    }

    /// <summary>Lets the inner rule act only at the start of the word.</summary>
    internal class StartOfWardGuard(IReplaceRule rule) : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) => index == 0 && rule.CanInvoke(word, index);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index) => rule.Invoke(builder, word, index);
    }

    /// <summary>Lets the inner rule act only when no vowel follows its length characters (the r of "ar" does not start the next syllable).</summary>
    internal class VowelGuard(int length, IReplaceRule rule) : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) => !PhonicsChars.IsVowel(word, index + length) && rule.CanInvoke(word, index);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index) => rule.Invoke(builder, word, index);
    }

    /// <summary>A vowel before one consonant and a final e (make, type) takes its long reading.</summary>
    internal class SilentE(char vowel, string reading) : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) =>
            index + 3 == word.Length && char.ToLowerInvariant(word[index]) == vowel && PhonicsChars.IsConsonant(word, index + 1) && word[index + 2] == 'e';
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(reading);
            return 1;
        }
    }

    /// <summary>The vowel repeated up to the end of the word after its first time is silent.</summary>
    internal class EndOfWordUniqueVowel(char vowel) : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) =>
            index > 0 && index < word.Length && word[index - 1] == vowel && word[index..].IndexOfAnyExcept(vowel) < 0;
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index) => word.Length - index;
    }

    /// <summary>
    /// After a short vowel (one vowel between consonants) the pattern followed by one of the endings
    /// gets "っ" (tip → てぃっぷ): skip characters of the pattern are dropped, the rest is read by
    /// the other rules.
    /// </summary>
    internal class ShortVowelSkippingRule(string pattern, int skip, params string[] endings) : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) =>
            PhonicsChars.IsVowel(word, index - 1) && !PhonicsChars.IsVowel(word, index - 2)
            && PhonicsChars.StartsWith(word, index, pattern) && PhonicsChars.EndsWithAny(word[(index + pattern.Length)..], endings);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append('っ');
            //残りは先頭から読む（先頭では母音が前に無いのでこの規則は再び掛からない）
            var count = PhonicsRules.ApplySingleRule(builder, word[(index + skip)..], 0);
            return skip + Math.Max(count, 1);
        }
    }

    /// <summary>Final s: "ず" after a vowel or voiced consonant, "つ" after t, else "す".</summary>
    internal class SRule : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) => index > 0 && index + 1 == word.Length && word[index] == 's' && word[index - 1] != 's';
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(word[index - 1] switch
            {
                't' => "つ",
                'p' or 'k' or 'f' or 'c' or 'h' => "す",
                _ => "ず",
            });
            return 1;
        }
    }

    /// <summary>Final "ing"/"ings": "いんぐ"/"いんぐす".</summary>
    internal class GnRule : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) => index > 0 && PhonicsChars.EndsWithAny(word[index..], ["ing", "ings"]);
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(word.Length - index == 3 ? "いんぐ" : "いんぐず");
            return word.Length - index;
        }
    }

    /// <summary>Final "ed": "いど" after t/d, "と" after a voiceless consonant, else "ど".</summary>
    internal class EdRule : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) => index > 1 && index + 2 == word.Length && PhonicsChars.StartsWith(word, index, "ed");
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append(word[index - 1] switch
            {
                't' or 'd' => "いど",
                'p' or 'k' or 's' or 'x' or 'f' or 'h' or 'c' => "と",
                _ => "ど",
            });
            return 2;
        }
    }

    /// <summary>y repeated up to the end of the word (happyyy) is read "いー" once.</summary>
    internal class YLongVowelRule : IReplaceRule
    {
        public bool CanInvoke(ReadOnlySpan<char> word, int index) =>
            index > 0 && word.Length - index >= 2 && word[index..].IndexOfAnyExcept('y') < 0;
        public int Invoke(StringBuilder builder, ReadOnlySpan<char> word, int index)
        {
            builder.Append("いー");
            return word.Length - index;
        }
    }
}
