/*
 * Represents choosing no voice: it matches only the API and ID "None", offers no parameters and
 * produces no audio. CreateVoiceAsync finishes at once with null and writes nothing to the path,
 * and both parameter methods return null, so no settings are carried over.
 */
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// アプリに実装するプラグイン用
    /// </summary>
    class NoneVoiceSpeaker : IVoiceSpeaker
    {
        public string? EngineName => null;

        public string SpeakerName => Texts.EmptyVoiceName;

        public string API => "None";
        public string ID => "None";

        public bool IsVoiceDataCachingRequired { get; } = false;
        public SupportedTextFormat Format => SupportedTextFormat.よみがな;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return null;
        }

        public bool IsMatch(string api, string id)
        {
            // Both values must equal "None"; a matching ID under another API does not match.
            return api == API && id == ID;
        }

        public IVoiceParameter? MigrateParameter(IVoiceParameter currentParameter)
        {
            //設定の引き継ぎは行わない
            return null;
        }

        public Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            // Returns an already completed task, so callers awaiting it never wait and no file
            // appears at filePath.
            return Task.FromResult<IVoicePronounce?>(null);
        }
    }
}
