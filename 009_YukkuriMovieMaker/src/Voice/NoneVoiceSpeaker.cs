/*
 * Represents the choice of having no voice at all. Its API and ID are both "None", it has no
 * parameter, and synthesis completes immediately without producing anything, so voice caching is
 * turned off for it.
 */
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    internal class NoneVoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// A null engine name, while the speaker name comes from a localized resource.
        /// </summary>
        public string? EngineName => null;
        public string SpeakerName => Texts.EmptyVoiceName;
        public string API => "None";
        public string ID => "None";
        public bool IsVoiceDataCachingRequired => false;
        public SupportedTextFormat Format => SupportedTextFormat.Text;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;


        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            // No parameter exists for this speaker, and MigrateParameter likewise discards any
            // existing one by returning null.
            return null;
        }

        public bool IsMatch(string api, string id)
        {
            // Matches only when both api and id are exactly "None", compared case-sensitively.
            return api == API && id == ID;
        }
        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            return null;
        }
        public Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            // Returns an already-completed task with a null pronunciation and leaves filePath
            // untouched.
            return Task.FromResult<IVoicePronounce?>(null);
        }
    }
}
