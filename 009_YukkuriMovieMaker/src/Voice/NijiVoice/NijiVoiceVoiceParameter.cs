/*
 * Per-voice NijiVoice synthesis settings, each edited through a slider whose attributes give its
 * label, display format and limits. The field initializers match the DefaultValue attributes.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media.Animation;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    internal class NijiVoiceVoiceParameter : VoiceParameterBase
    {
        /// <summary>
        /// Shown as a percentage with one decimal, from 40 to 300. The Range limits match the
        /// slider, and 100 is the default.
        /// </summary>
        private double speed = 100;
        [Display(Name = nameof(Texts.NijiVoiceSpeedName), Description = nameof(Texts.NijiVoiceSpeedDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 40, 300)]
        [Range(40d, 300d)]
        [DefaultValue(100d)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        /// <summary>
        /// Ranges from 0 to 1.5 with no unit, so the default 0.1 displays as "0.1".
        /// </summary>
        private double emotionalLevel = 0.1;
        [Display(Name = nameof(Texts.NijiVoiceEmotionalLevelName), Description = nameof(Texts.NijiVoiceEmotionalLevelDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "", 0, 1.5)]
        [Range(0, 1.5)]
        [DefaultValue(0.1)]
        public double EmotionalLevel
        {
            get => emotionalLevel;
            set => Set(ref emotionalLevel, value);
        }

        /// <summary>
        /// Ranges from 0 to 1.7 and defaults to 0.1.
        /// </summary>
        private double soundDuration = 0.1;
        [Display(Name = nameof(Texts.NijiVoiceSoundDurationName), Description = nameof(Texts.NijiVoiceSoundDurationDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "", 0, 1.7)]
        [Range(0, 1.7)]
        [DefaultValue(0.1)]
        public double SoundDuration
        {
            get => soundDuration;
            set => Set(ref soundDuration, value);
        }
    }
}
