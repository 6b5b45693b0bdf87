/*
 * Exposes Amazon Polly as a voice plugin whose speakers come from the shared AmazonPollySettings
 * singleton, and offers no voice-list refresh.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    class AmazonPollyVoicePlugin : IVoicePlugin
    {
        public IEnumerable<IVoiceSpeaker> Voices
        {
            get
            {
                // Checked on every read of Voices: if either key is blank, no speakers are listed.
                if(!string.IsNullOrWhiteSpace(SettingsBase<AmazonPollySettings>.Default.AccessKey) && !string.IsNullOrWhiteSpace(SettingsBase<AmazonPollySettings>.Default.SecretKey))
                {
                    var speakers = SettingsBase<AmazonPollySettings>.Default.Speakers.Select(x=>new AmazonPollyVoiceSpeaker(x));
                    return speakers;
                }
                return [];
            }
        }

        public string Name => "Amazon Polly";

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        /// <summary>
        /// A completed no-op, consistent with CanUpdateVoices being false.
        /// </summary>
        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
