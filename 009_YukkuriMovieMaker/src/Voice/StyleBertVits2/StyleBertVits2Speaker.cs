/*
 * Represents one speaker of one Style-Bert-VITS2 model and synthesizes speech through the server
 * at the configured URL. The constructor builds the display name and ID from the model file and
 * the speaker name, and uses the model name when the speaker name is empty. Synthesis refreshes
 * the speaker list, gets tones from the server's G2P step unless pronunciation data is passed in,
 * then synthesizes with those tones and returns them. New parameters start at the model's first
 * style.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    internal partial class StyleBertVits2Speaker : IVoiceSpeaker
    {
        public string ID { get; }
        public string SpeakerName { get; }
        public string ModelFile { get; }
        public string ModelName { get; }
        public string ModelSpeakerName { get; }
        public StyleBertVits2Speaker(string modelName, string modelFile, string speakerName)
        {
            // For model "m", file "models/voice.bin" and an empty speaker name, SpeakerName is "m
            // (voice)" and ID is "models/voice.bin:m".
            SpeakerName = (string.IsNullOrEmpty(speakerName) ? modelName : speakerName) + " (" + Path.GetFileNameWithoutExtension(modelFile) + ")";
            ID = modelFile + ":" + (string.IsNullOrEmpty(speakerName) ? modelName : speakerName);
            ModelFile = modelFile;
            ModelName = modelName;
            ModelSpeakerName = speakerName;
        }
        public string EngineName => API;

        public string API => "Style-Bert-VITS2";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => new StyleBertVits2License();

        public IVoiceResource? Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            return Task.FromResult(text);
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not StyleBertVits2VoiceParameter param)
            {
                return null;
            }

            var api = new StyleBertVits2API(SettingsBase<StyleBertVits2Settings>.Default.Url);

            //話者一覧の更新
            await SettingsBase<StyleBertVits2Settings>.Default.LoadSpeakersAsync();

            //発音補正
            if (pronounce is not StyleBertVits2VoicePronounce pron)
            {
                // Tones are fetched only when no pronunciation of this type is passed in; a
                // passed-in one is reused as is, so edited tones are kept.
                var tones = await api.G2PAsync(text);
                pron = new StyleBertVits2VoicePronounce
                {
                    Tones = [.. tones],
                };
            }

            await api.SynthesisAsync(ModelName, ModelFile, ModelSpeakerName, text, pron.Tones, param, filePath);

            // Returning the tones lets the caller pass them back on the next call.
            return pron;
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            var info = SettingsBase<StyleBertVits2Settings>.Default.FindModelInfo(ModelFile);
            // Falls back to "Neutral" when the model is unknown or lists no styles.
            var style = info?.Styles?.FirstOrDefault() ?? "Neutral";
            return new StyleBertVits2VoiceParameter
            {
                Style = style,
            };
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            if (currentParameter is not StyleBertVits2VoiceParameter param)
            {
                return CreateVoiceParameter();
            }

            var info = SettingsBase<StyleBertVits2Settings>.Default.FindModelInfo(ModelFile);
            // An unknown model keeps the stored style. A style the model no longer lists becomes
            // its first style, or null if the list is empty.
            if (info != null && !info.Styles.Contains(param.Style))
            {
                param.Style = info.Styles.FirstOrDefault();
            }

            return param;
        }
    }
}
