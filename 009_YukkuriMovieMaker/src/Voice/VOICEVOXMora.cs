/*
 * Holds one mora's text, phonemes, lengths and pitch. JsonProperty attributes map each property to
 * a snake_case JSON key, and every setter goes through the UndoRedoable base's Set.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// モーラ（子音＋母音）ごとの情報
    /// </summary>
    public class VOICEVOXMora : UndoRedoable
    {
        [JsonProperty("text")]
        public string Text { get => text; set => Set(ref text, value); }
        
        [JsonProperty("consonant")]
        public string Consonant { get => consonant; set => Set(ref consonant, value); }

        /// <summary>
        /// Nullable so that a mora without a consonant can carry a null length.
        /// </summary>
        [JsonProperty("consonant_length")]
        public double? ConsonantLength { get => consonantLength; set => Set(ref consonantLength, value); }

        [JsonProperty("vowel")]
        public string Vowel { get => vowel; set => Set(ref vowel, value); }

        [JsonProperty("vowel_length")]
        public double VowelLength { get => vowelLength; set => Set(ref vowelLength, value); }

        [JsonProperty("pitch")]
        public double Pitch { get => pitch; set => Set(ref pitch, value); }

        /// <summary>
        /// Backing fields are written only through Set in the property setters above.
        /// </summary>
        string text;
        string consonant;
        string vowel;
        double vowelLength;
        double pitch;
        double? consonantLength;
    };
}
