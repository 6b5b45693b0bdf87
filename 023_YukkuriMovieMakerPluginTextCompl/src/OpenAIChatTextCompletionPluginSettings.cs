/*
 * Stores the options the chat plugin reads on every request: model name, vision mode, an optional
 * compatible endpoint URL and the sampling values. Defaults are gpt-4o-mini, vision disabled,
 * temperature and top_p of 1.0, and both penalties at 0.0. Every one of these is sent in each
 * request body.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI
{
    /// <summary>
    /// Decides whether a picture is sent and how large. Disabled sends none, LowQuality fits it
    /// into 512 by 512, and HighQuality fits it into 2000 by 768.
    /// </summary>
    public enum OpenAIChatTextCompletionVisionMode
    {
        [Display(Name = nameof(Texts.OpenAIChatTextCompletionVisionModeDisabled), ResourceType = typeof(Texts))]
        Disabled,
        [Display(Name = nameof(Texts.OpenAIChatTextCompletionVisionModeLowQuality), ResourceType = typeof(Texts))]
        LowQuality,
        [Display(Name = nameof(Texts.OpenAIChatTextCompletionVisionModeHighQuality), ResourceType = typeof(Texts))]
        HighQuality,
    }

    public class OpenAIChatTextCompletionPluginSettings : SettingsBase<OpenAIChatTextCompletionPluginSettings>
    {
        public override SettingsCategory Category => SettingsCategory.General;

        public string Model { get; set; } = OpenAIChatModels.GPT_4o_Mini;

        /// <summary>
        /// With no initializer this starts at Disabled, the enum's first value.
        /// </summary>
        public OpenAIChatTextCompletionVisionMode VisionMode { get; set; }

        /// <summary>
        /// Left null by default, which makes OpenAIChatAPI use its built-in endpoint.
        /// </summary>
        private string compatibilityAPIUrl;
        public string CompatibilityAPIUrl { get => compatibilityAPIUrl; set => Set(ref compatibilityAPIUrl, value); }

        public double Temperature { get; set; } = 1.0;

        public double TopP { get; set; } = 1.0;

        public double FrequencyPenalty { get; set; } = 0.0;

        public double PresencePenalty { get; set; } = 0.0;

        public override string Name => "OpenAI Chat API text completion plugin settings";

        public override bool HasSettingView => false;

        public override object SettingView => throw new System.NotImplementedException();

        public override void Initialize()
        {
        }
    }
}
