/*
 * Holds the per-item settings an editor shows for an OpenAI voice: a speaking speed as a
 * percentage and an optional free-text prompt.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.OpenAI
{
    class OpenAIVoiceParameter : VoiceParameterBase
    {
        /// <summary>
        /// Stored as a percent, with 100 as normal speed; the slider, Range and DefaultValue
        /// attributes all agree on 25 to 400 with 100 as default.
        /// </summary>
        double speed = 100;
        [Display(Name = nameof(Texts.OpenAIVoiceParameterSpeedName), Description = nameof(Texts.OpenAIVoiceParameterSpeedDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 25, 400)]
        [Range(25, 400)]
        [DefaultValue(100)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        /// <summary>
        /// Starts empty rather than null and is edited in a text editor.
        /// </summary>
        string prompt = string.Empty;
        [Display(Name = nameof(Texts.OpenAIVoiceParameterPromptName), Description = nameof(Texts.OpenAIVoiceParameterPromptDesc), ResourceType = typeof(Texts))]
        [TextEditor]
        public string Prompt
        {
            get => prompt;
            set => Set(ref prompt, value);
        }
    }
}
