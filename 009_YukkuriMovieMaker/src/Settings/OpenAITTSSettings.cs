/*
 * Stores the OpenAI API key and the chosen speech model, which defaults to OpenAITTSModel.tts_1.
 * It has a settings page, and each read of SettingView creates a new OpenAITTSSettingsView instead
 * of reusing one.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice.OpenAI;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// OpenAIの音声合成(Text to speech)のAPIキーとモデル
    /// </summary>
    public class OpenAITTSSettings : SettingsBase<OpenAITTSSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "OpenAI TTS";
        public override bool HasSettingView => true;
        public override object SettingView => new OpenAITTSSettingsView();

        string apiKey = string.Empty;
        public string ApiKey { get => apiKey; set => Set(ref apiKey, value); }

        OpenAITTSModel model = OpenAITTSModel.tts_1;
        public OpenAITTSModel Model { get => model; set => Set(ref model, value); }

        public override void Initialize()
        {
        }
    }
}
