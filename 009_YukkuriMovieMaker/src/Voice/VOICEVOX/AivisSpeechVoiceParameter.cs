/*
 * Holds the per-voice settings for AivisSpeech synthesis and copies them onto an audio query
 * before a request is made. Each property raises a change through Set, and its attributes supply
 * the editor's label, range and default. Speed, intonation, tempo dynamics and pitch are kept as
 * percentages, and ApplyTo turns them into the scale values the query expects. The phoneme lengths
 * are kept in seconds and passed on unchanged. Styles is not serialized, so Clone copies it across
 * by hand after a JSON round trip.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    class AivisSpeechVoiceParameter : VoiceParameterBase, IVOICEVOXVoiceParameter
    {
        /// <summary>
        /// Starts at -1 until a style is set. The VOICEVOXStyleComboBox attribute on StyleID edits
        /// it through a combo box that lists the speaker's style IDs.
        /// </summary>
        private int styleID = -1;
        /// <summary>
        /// Holds null at first despite its non-nullable type. Clone copies this reference into the
        /// clone rather than building a new list.
        /// </summary>
        private IEnumerable<VOICEVOXStyle> styles = default!;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterStyleIDName), Description = nameof(Texts.VOICEVOXVoiceParameterStyleIDDesc), Order = 1, ResourceType = typeof(Texts))]
        [VOICEVOXStyleComboBox]
        public int StyleID
        {
            get => styleID;
            set => Set(ref styleID, value);
        }

        /// <summary>
        /// Because this is excluded from JSON, the JSON clone made in Clone comes back without it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<VOICEVOXStyle> Styles
        {
            get => styles;
            set => Set(ref styles, value);
        }

        /// <summary>
        /// Kept as a whole percentage in the range 50 to 200, while the other percentage settings
        /// are doubles.
        /// </summary>
        private int speed = 100;
        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterSpeedName), Description = nameof(Texts.VOICEVOXVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 200)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "％", 50, 200, Delay = -1)]
        public int Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        private double intonation = 100d;
        [Display(Name = nameof(Texts.AivisSpeechVoiceParameterIntonationName), Description = nameof(Texts.AivisSpeechVoiceParameterIntonationDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 200)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "％", 0, 200, Delay = -1)]
        public double Intonation
        {
            get => intonation;
            set => Set(ref intonation, value);
        }

        private double tempoDynamicsScale = 100d;
        [Display(Name = nameof(Texts.AivisSpeechVoiceParameterTempoDynamicsScaleName), Description = nameof(Texts.AivisSpeechVoiceParameterTempoDynamicsScaleDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 200)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "％", 50, 200, Delay = -1)]
        public double TempoDynamicsScale
        {
            get => tempoDynamicsScale;
            set => Set(ref tempoDynamicsScale, value);
        }

        /// <summary>
        /// Unlike the other percentages, ApplyTo turns this into an offset from 100 rather than a
        /// ratio. For example, 100 gives 0, 115 gives 0.15 and 85 gives -0.15.
        /// </summary>
        private double pitch = 100d;
        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPitchName), Description = nameof(Texts.VOICEVOXVoiceParameterPitchDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(85, 115)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "％", 85, 115, Delay = -1)]
        public double Pitch
        {
            get => pitch;
            set => Set(ref pitch, value);
        }

        /// <summary>
        /// Kept in seconds with two decimals shown, from 0 to 1.5. ApplyTo copies the value without
        /// scaling.
        /// </summary>
        private double prePhonemeLength = 0.1;
        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPrePhonemeLengthName), Description = nameof(Texts.VOICEVOXVoiceParameterPrePhonemeLengthDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 1.5)]
        [DefaultValue(0.1d)]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1.5, Delay = -1, ResourceType = typeof(Texts))]
        public double PrePhonemeLength
        {
            get => prePhonemeLength;
            set => Set(ref prePhonemeLength, value);
        }

        private double postPhonemeLength = 0.1;
        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPostPhonemeLengthName), Description = nameof(Texts.VOICEVOXVoiceParameterPostPhonemeLengthDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 1.5)]
        [DefaultValue(0.1d)]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1.5, Delay = -1, ResourceType = typeof(Texts))]
        public double PostPhonemeLength
        {
            get => postPhonemeLength;
            set => Set(ref postPhonemeLength, value);
        }

        /// <summary>
        /// Copies the object by serializing it to JSON and reading it back, then restores the
        /// ignored Styles reference so the clone's combo box still has its list.
        /// </summary>
        public IVoiceParameter Clone()
        {
            var clone = Json.Json.GetClone(this);
            clone.Styles = Styles;
            return clone;
        }

        public void ApplyTo(IVOICEVOXAudioQuery audioQuery)
        {
            // Any query that is not an AivisSpeechAudioQuery is left untouched.
            if (audioQuery is not AivisSpeechAudioQuery audioQuery2)
            {
                return;
            }
            // Each percentage is divided by 100 to give a ratio. For example, a Speed of 150 gives
            // a SpeedScale of 1.5, and an Intonation of 0 gives 0.
            audioQuery2.SpeedScale = Speed / 100d;
            audioQuery2.PitchScale = (Pitch - 100d) / 100d;
            audioQuery2.IntonationScale = Intonation / 100d;
            audioQuery2.TempoDynamicsScale = TempoDynamicsScale / 100d;
            audioQuery2.PrePhonemeLength = PrePhonemeLength;
            audioQuery2.PostPhonemeLength = PostPhonemeLength;
        }
    }
}
