/*
 * Holds the user-editable VOICEVOX synthesis settings that the property editor shows and copies
 * them into an audio query. The editor works in percentages or seconds, each bounded by Range and
 * slider attributes. ApplyTo converts those values into the scale values that the query carries.
 * Every setter goes through the base class's Set.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Implements both the plain and the morphing-capable VOICEVOX parameter interfaces, so the
    /// morphing style and rate live beside the ordinary settings.
    /// </summary>
    class VOICEVOXVoiceParameter : VoiceParameterBase, IVOICEVOXVoiceParameter, IVOICEVOXVoiceParameterMorphingSupported
    {
        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterStyleIDName), Description = nameof(Texts.VOICEVOXVoiceParameterStyleIDDesc), ResourceType = typeof(Texts), Order = 1)]
        [VOICEVOXStyleComboBox]
        public int StyleID { get; set => Set(ref field, value); } = -1;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterMorphingStyleIDName), Description = nameof(Texts.VOICEVOXVoiceParameterMorphingStyleIDDesc), ResourceType = typeof(Texts), Order = 1)]
        [VOICEVOXMorphingStyleComboBox]
        public int MorphingStyleID { get; set => Set(ref field, value); }= -1;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterMorphingRateName), Description = nameof(Texts.VOICEVOXVoiceParameterMorphingRateDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(0.0, 100.0)]
        [System.ComponentModel.DefaultValue(50.0)]
        [TextBoxSlider("F1", "%", 0, 100, Delay = -1)]
        public double MorphingRate { get; set => Set(ref field, value); } = 50.0;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterSpeedName), Description = nameof(Texts.VOICEVOXVoiceParameterSpeedDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(50, 200)]
        [System.ComponentModel.DefaultValue(100.0)]
        [TextBoxSlider("F0", "％", 50, 200, Delay = -1)]
        public int Speed { get; set => Set(ref field, value); } = 100;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPitchName), Description = nameof(Texts.VOICEVOXVoiceParameterPitchDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(85, 115)]
        [System.ComponentModel.DefaultValue(100.0)]
        [TextBoxSlider("F0", "％", 85, 115, Delay = -1)]
        public double Pitch { get; set => Set(ref field, value); } = 100.0;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterIntonationName), Description = nameof(Texts.VOICEVOXVoiceParameterIntonationDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(0, 200)]
        [System.ComponentModel.DefaultValue(100.0)]
        [TextBoxSlider("F0", "％", 0, 200, Delay = -1)]
        public double Intonation { get; set => Set(ref field, value); } = 100.0;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPrePhonemeLengthName), Description = nameof(Texts.VOICEVOXVoiceParameterPrePhonemeLengthDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(0, 1.5)]
        [System.ComponentModel.DefaultValue(0.1)]
        [TextBoxSlider("F2", "SecUnit", 0, 1.5, Delay = -1, ResourceType = typeof(Texts))]
        public double PrePhonemeLength { get; set => Set(ref field, value); } = 0.1;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPostPhonemeLengthName), Description = nameof(Texts.VOICEVOXVoiceParameterPostPhonemeLengthDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(0, 1.5)]
        [System.ComponentModel.DefaultValue(0.1)]
        [TextBoxSlider("F2", "SecUnit", 0, 1.5, Delay = -1, ResourceType = typeof(Texts))]
        public double PostPhonemeLength { get; set => Set(ref field, value); } = 0.1;

        [Display(Name = nameof(Texts.VOICEVOXVoiceParameterPauseLengthScaleName), Description = nameof(Texts.VOICEVOXVoiceParameterPauseLengthScaleDesc), ResourceType = typeof(Texts), Order = 1)]
        [Range(0.0, 100.0 * 100)]
        [System.ComponentModel.DefaultValue(100.0)]
        [TextBoxSlider("F1", "％", 0, 100, Delay = -1)]
        public double PauseLengthScale { get; set => Set(ref field, value); } = 100.0;

        /// <summary>
        /// Produces an independent copy through GetClone and returns it typed as IVoiceParameter.
        /// </summary>
        public IVoiceParameter Clone()
        {
            return this.GetClone();
        }

        public void ApplyTo(IVOICEVOXAudioQuery audioQuery)
        {
            // Only the concrete VOICEVOXAudioQuery is written to. Any other implementation of the
            // interface is returned from unchanged.
            if (audioQuery is not VOICEVOXAudioQuery query) return;

            // For example, Speed 150 becomes a SpeedScale of 1.5, and the default of 100 becomes
            // 1.0.
            query.SpeedScale = this.Speed / 100.0;
            // The value is shifted before dividing. 100 gives 0, 115 gives 0.15 and 85 gives
            // -0.15, so the allowed range maps to -0.15 through 0.15.
            query.PitchScale = (this.Pitch - 100) / 100;
            // For example, Intonation 200 becomes 2.0 and 0 becomes 0.
            query.IntonationScale = this.Intonation / 100;
            // Both phoneme lengths are already in seconds and are copied across unchanged.
            query.PrePhonemeLength = this.PrePhonemeLength;
            query.PostPhonemeLength = this.PostPhonemeLength;
            // PauseLength is cleared here, so from this parameter only the pause scale reaches the
            // query.
            query.PauseLength = null;
            // For example, the default 100 becomes 1.0 and 50 becomes 0.5.
            query.PauseLengthScale = this.PauseLengthScale / 100;
        }
    }
}
