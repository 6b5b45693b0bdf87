/*
 * Holds the per-item synthesis settings for a Style-Bert-VITS2 voice as bindable properties that
 * the editor shows through their display and slider attributes. Each property keeps its value in a
 * backing field and writes through Set. Length is the only derived value and is recomputed from
 * Speed on every read. Speed, Pitch and Intonation are percentages around 100, while the remaining
 * numbers use plain unitless scales.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    class StyleBertVits2VoiceParameter : VoiceParameterBase
    {
        /// <summary>
        /// Percent speed with 100 as normal; the slider spans 10 to 200.
        /// </summary>
        double speed = 100;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterSpeedName), Description = nameof(Texts.StyleBertVits2VoiceParameterSpeedDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "", 10, 200)]
        [Range(10, 1000)]
        [DefaultValue(100)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        /// <summary>
        /// Pitch and Intonation are both limited to 70 to 130 percent and centered on 100.
        /// </summary>
        double pitch = 100;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterPitchName), Description = nameof(Texts.StyleBertVits2VoiceParameterPitchDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 70, 130)]
        [Range(70, 130)]
        [DefaultValue(100)]
        public double Pitch
        {
            get => pitch;
            set => Set(ref pitch, value);
        }

        double intonation = 100;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterIntonationName), Description = nameof(Texts.StyleBertVits2VoiceParameterIntonationDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 70, 130)]
        [Range(70, 130)]
        [DefaultValue(100)]
        public double Intonation
        {
            get => intonation;
            set => Set(ref intonation, value);
        }

        /// <summary>
        /// SdpRatio, Noise and NoiseW are plain numbers, not percentages. Their field defaults 0.2,
        /// 0.6 and 0.8 match their DefaultValue attributes, so a reset agrees with a new instance.
        /// </summary>
        double sdpRatio = 0.2;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterSdpRatioName), Description = nameof(Texts.StyleBertVits2VoiceParameterSdpRatioDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", 0, 1)]
        [Range(0, 1)]
        [DefaultValue(0.2)]
        public double SdpRatio
        {
            get => sdpRatio;
            set => Set(ref sdpRatio, value);
        }

        double noise = 0.6;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterNoiseName), Description = nameof(Texts.StyleBertVits2VoiceParameterNoiseDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", 0.1, 2)]
        [Range(0.1, 2)]
        [DefaultValue(0.6)]
        public double Noise
        {
            get => noise;
            set => Set(ref noise, value);
        }

        double noisew = 0.8;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterNoiseWName), Description = nameof(Texts.StyleBertVits2VoiceParameterNoiseWDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", 0.1, 2)]
        [Range(0.1, 2)]
        [DefaultValue(0.8)]
        public double NoiseW
        {
            get => noisew;
            set => Set(ref noisew, value);
        }

        /// <summary>
        /// Turns the percent speed into a length factor that grows as speed falls: Speed 100 gives
        /// 1.0, 200 gives 0.5 and 50 gives 2.0. At the Range minimum of 10 it reaches 10.0. The
        /// setter does not clamp, so a Speed of 0 assigned directly yields infinity.
        /// </summary>
        public double Length => 1.0 / Speed * 100;

        /// <summary>
        /// Empty by default; the value is picked from a combo box of style names and is not checked
        /// here.
        /// </summary>
        string style = "";
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterStyleName), Description = nameof(Texts.StyleBertVits2VoiceParameterStyleDesc), ResourceType = typeof(Texts))]
        [StyleBertVits2StyleComboBox]
        public string Style
        {
            get => style;
            set => Set(ref style, value);
        }

        /// <summary>
        /// Paired with Style in the editor, from 0 to 50 with a default of 5.
        /// </summary>
        double styleWeight = 5;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterStyleWeightName), Description = nameof(Texts.StyleBertVits2VoiceParameterStyleWeightDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", 0, 50)]
        [Range(0, 50)]
        [DefaultValue(5)]
        public double StyleWeight
        {
            get => styleWeight;
            set => Set(ref styleWeight, value);
        }

        /// <summary>
        /// AssistText is free text with an empty default; AssistTextWeight beside it runs from 0 to
        /// 1 and defaults to 1.
        /// </summary>
        string assistText = "";
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterAssistTextName), Description = nameof(Texts.StyleBertVits2VoiceParameterAssistTextDesc), ResourceType = typeof(Texts))]
        [TextEditor]
        public string AssistText
        {
            get => assistText;
            set => Set(ref assistText, value);
        }

        double assistTextWeight = 1;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterAssistTextWeightName), Description = nameof(Texts.StyleBertVits2VoiceParameterAssistTextWeightDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", 0, 1)]
        [Range(0, 1)]
        [DefaultValue(1)]
        public double AssistTextWeight
        {
            get => assistTextWeight;
            set => Set(ref assistTextWeight, value);
        }

        /// <summary>
        /// Has no initializer, so Language starts as the enum's default value 0; the combo box
        /// lists the enum members.
        /// </summary>
        StyleBertVits2Language language;
        [Display(Name = nameof(Texts.StyleBertVits2VoiceParameterLanguageName), Description = nameof(Texts.StyleBertVits2VoiceParameterLanguageDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public StyleBertVits2Language Language
        {
            get => language;
            set => Set(ref language, value);
        }
    }
}
