/*
 * Holds a speech synthesis query whose property names match the engine's JSON keys, so
 * Newtonsoft.Json can read and write it directly. Each scalar setting sits in a private field with
 * a default and is changed only through the base class's Set call. The accent phrase list is
 * created once, exposed without a setter, and registered with the base class in the constructor.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Implements IVOICEVOXAudioQuery, the type that
    /// VOICEVOXDefaultEngineContext.ParseAudioQueryJson returns after loading JSON into this class.
    /// </summary>
    public class VOICEVOXAudioQuery : UndoRedo.UndoRedoable, IVOICEVOXAudioQuery
    {
        /// <summary>
        /// 話速
        /// </summary>
        [JsonProperty("speedScale")]
        public double SpeedScale
        {
            get => speedScale;
            // All of the class's setters go through the same Set call, so every property is
            // handled alike by the base class.
            set => Set(ref speedScale, value);
        }

        /// <summary>
        /// 音高
        /// </summary>
        [JsonProperty("pitchScale")]
        public double PitchScale
        {
            get => pitchScale;
            set => Set(ref pitchScale, value);
        }

        /// <summary>
        /// 抑揚
        /// </summary>
        [JsonProperty("intonationScale")]
        public double IntonationScale
        {
            get => intonationScale;
            set => Set(ref intonationScale, value);
        }


        /// <summary>
        /// 音量
        /// </summary>
        [JsonProperty("volumeScale")]
        public double VolumeScale
        {
            get => volumeScale;
            set => Set(ref volumeScale, value);
        }

        /// <summary>
        /// 音声の前に挿入する無音時間
        /// </summary>
        [JsonProperty("prePhonemeLength")]
        public double PrePhonemeLength
        {
            get => prePhonemeLength;
            set => Set(ref prePhonemeLength, value);
        }

        /// <summary>
        /// 音声の後に挿入する無音時間
        /// </summary>
        [JsonProperty("postPhonemeLength")]
        public double PostPhonemeLength
        {
            get => postPhonemeLength;
            set => Set(ref postPhonemeLength, value);
        }

        /// <summary>
        /// 音声データのサンプリングレート
        /// </summary>
        [JsonProperty("outputSamplingRate")]
        public int OutputSamplingRate
        {
            get => outputSamplingRate;
            set => Set(ref outputSamplingRate, value);
        }

        /// <summary>
        /// 音声データをステレオ出力するかどうか
        /// </summary>
        [JsonProperty("outputStereo")]
        public bool OutputStereo { get => outputStereo; set => Set(ref outputStereo, value); }

        /// <summary>
        /// 音声合成クエリを調整可能な AccentPhrase のリストに変換したもの
        /// </summary>
        [JsonProperty("accent_phrases")]
        public ObservableCollection<VOICEVOXAccentPhrase> AccentPhrases { get; } = [];

        /// <summary>
        /// [読み取り専用] AccentPhrasesの読みがな
        /// </summary>
        [JsonProperty("kana")]
        public string Kana { get => kana; set => Set(ref kana, value); }

        /// <summary>
        /// [未指定なら省略可能] 句読点などの無音時間。
        /// </summary>
        [JsonProperty("pauseLength")]
        public double? PauseLength { get => pauseLength; set => Set(ref pauseLength, value); }

        /// <summary>
        /// [未指定なら省略可能] 句読点などの無音時間 (倍率)。デフォルト = 1。
        /// </summary>
        [JsonProperty("pauseLengthScale")]
        public double PauseLengthScale { get => pauseLengthScale; set => Set(ref pauseLengthScale, value); }

        /// <summary>
        /// Newtonsoft.Json fills a get-only collection that already exists, so accent phrases
        /// parsed from JSON land in the collection registered here.
        /// </summary>
        public VOICEVOXAudioQuery()
        {
            // This runs in the constructor because AccentPhrases has no setter, so this collection
            // instance is the only one the object ever has.
            SubscribeObservableCollectionChangedAndChild(AccentPhrases);
        }

        /// <summary>
        /// The field initializers are the values a property keeps when its JSON key is missing.
        /// </summary>
        private double speedScale = 1;
        /// <summary>
        /// The pitch scale defaults to 0, while the speed, intonation and volume scales default to
        /// 1.
        /// </summary>
        private double pitchScale;
        private double intonationScale = 1;
        private double volumeScale = 1;
        /// <summary>
        /// 0.1 is the default for both the leading and the trailing silence.
        /// </summary>
        private double prePhonemeLength = 0.1;
        private double postPhonemeLength = 0.1;
        /// <summary>
        /// An output sampling rate of 24000 is used unless the JSON gives another value.
        /// </summary>
        private int outputSamplingRate = 24000;
        private bool outputStereo;
        private string kana = string.Empty;
        /// <summary>
        /// This field is nullable, so it stays null when no pause length is given, which keeps that
        /// case apart from an explicit 0.
        /// </summary>
        private double? pauseLength;
        private double pauseLengthScale = 1;
    }
}
