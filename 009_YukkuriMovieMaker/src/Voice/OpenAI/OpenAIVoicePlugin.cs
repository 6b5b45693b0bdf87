/*
 * Exposes the OpenAI voices to the plugin host, and offers them only once an API key is set in the
 * OpenAI TTS settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.OpenAI
{
    class OpenAIVoicePlugin : IVoicePlugin
    {
        public IEnumerable<IVoiceSpeaker> Voices
        {
            get
            {
                // A null, empty or whitespace key hides every voice.
                if (string.IsNullOrWhiteSpace(SettingsBase<OpenAITTSSettings>.Default.ApiKey))
                {
                    return Enumerable.Empty<IVoiceSpeaker>();
                }

                // Each read builds a new array with one speaker per entry in the fixed list.
                var voices = OpenAITTSSpeaker.Speakers
                    .Select(x => new OpenAIVoiceSpeaker(x.Key, x.Model))
                    .ToArray();
                return voices;
            }
        }

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public string Name => "OpenAI Text-to-Speech";

        /// <summary>
        /// Nothing to refresh because the list is fixed in code, which matches CanUpdateVoices
        /// being false.
        /// </summary>
        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
