/*
 * Exposes A.I.VOICE as a voice plugin backed by the shared AIVOICESettings singleton, which
 * supplies the speakers, the cache flag and the voice-list refresh.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    class AIVOICEVoicePlugin : IVoicePlugin
    {
        public string Name => "A.I.VOICE";

        /// <summary>
        /// Rebuilt on each enumeration, so the list follows the current settings, sorted by speaker
        /// name.
        /// </summary>
        public IEnumerable<IVoiceSpeaker> Voices => SettingsBase<AIVOICESettings>.Default.Speakers.Select(s => new AIVOICEVoiceSpeaker(s)).OrderBy(x => x.SpeakerName);
        public bool CanUpdateVoices => true;
        public bool IsVoicesCached => SettingsBase<AIVOICESettings>.Default.IsUpdateVoiceListOnce;
        public async Task UpdateVoicesAsync()
        {
            await SettingsBase<AIVOICESettings>.Default.UpdateVoiceListAsync();
        }
    }
}
