/*
 * Holds per-voice COEIROINK v2 settings: style, speed, pitch, intonation, processing algorithm and
 * the silence before and after speech. Each setter goes through the inherited Set. The attributes
 * choose the editors. Style uses the style combo box, the algorithm uses an enum combo box, and
 * the numbers use sliders with fixed ranges and formats. Clone returns a copy made by GetClone.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    public class COEIROINK2VoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// Holds a style ID, because the style combo box uses StyleId as its value path. The value
        /// starts at 0.
        /// </summary>
        private int style = 0;
        [Display(Name = "COEIROINK2VoiceParameterStyleName", Description = "COEIROINK2VoiceParameterStyleDesc", ResourceType = typeof(Texts))]
        [COEIROINK2StyleComboBox]
        public int Style { get => style; set => Set(ref style, value); }

        /// <summary>
        /// Percentage with one decimal, edited between 50 and 200; 100 is the default.
        /// </summary>
        private double speed = 100;
        [Display(Name = "COEIROINK2VoiceParameterSpeedName", Description = "COEIROINK2VoiceParameterSpeedDesc", ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 50, 200)]
        [DefaultValue(100d)]
        public double Speed { get => speed; set => Set(ref speed, value); }

        /// <summary>
        /// Percentage offset edited between -15 and 15, with 0 as the default, so positive and
        /// negative shifts are possible.
        /// </summary>
        private double pitch = 0;
        [Display(Name = "COEIROINK2VoiceParameterPitchName", Description = "COEIROINK2VoiceParameterPitchDesc", ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", -15, 15)]
        [DefaultValue(0d)]
        public double Pitch { get => pitch; set => Set(ref pitch, value); }

        /// <summary>
        /// Percentage edited between 0 and 200, with 100 as the default.
        /// </summary>
        private double intonation = 100;
        [Display(Name = "COEIROINK2VoiceParameterIntonationName", Description = "COEIROINK2VoiceParameterIntonationDesc", ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 200)]
        [DefaultValue(100d)]
        public double Intonation { get => intonation; set => Set(ref intonation, value); }

        /// <summary>
        /// 波形の処理アルゴリズムの選択
        /// </summary>
        private COEIROINK2ProcessingAlgorithm processingAlgorithm = COEIROINK2ProcessingAlgorithm.World;
        [Display(Name = "COEIROINK2VoiceParameterProcessingAlgorithmName", Description = "COEIROINK2VoiceParameterProcessingAlgorithmDesc", ResourceType = typeof(Texts))]
        [EnumComboBox]
        public COEIROINK2ProcessingAlgorithm ProcessingAlgorithm { get => processingAlgorithm; set => Set(ref processingAlgorithm, value); }

        /// <summary>
        /// Seconds of silence before the voice, shown with two decimals and edited between 0 and
        /// 1.5.
        /// </summary>
        private double prePhonemeLength = 0.1;
        [Display(Name = "COEIROINK2VoiceParameterPrePhonemeLengthName", Description = "COEIROINK2VoiceParameterPrePhonemeLengthDesc", ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1.5, ResourceType = typeof(Texts))]
        [DefaultValue(0.15)]
        public double PrePhonemeLength { get => prePhonemeLength; set => Set(ref prePhonemeLength, value); }

        /// <summary>
        /// Seconds of silence after the voice, with the same format and range as the silence before
        /// it.
        /// </summary>
        private double postPhonemeLength = 0.1;
        [Display(Name = "COEIROINK2VoiceParameterPostPhonemeLengthName", Description = "COEIROINK2VoiceParameterPostPhonemeLengthDesc", ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1.5, ResourceType = typeof(Texts))]
        [DefaultValue(0.15)]
        public double PostPhonemeLength { get => postPhonemeLength; set => Set(ref postPhonemeLength, value); }


        public IVoiceParameter Clone() => this.GetClone();
    }
}
