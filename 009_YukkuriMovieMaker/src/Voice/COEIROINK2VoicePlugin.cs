/*
 * Exposes the speakers cached in COEIROINK2Settings to the host as voices. The cache counts as
 * present when that list is not empty, and UpdateVoicesAsync reloads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    class COEIROINK2VoicePlugin : IVoicePlugin
    {
        public string Name => "COEIROINK v2";

        public bool CanUpdateVoices => true;

        public bool IsVoicesCached => !SettingsBase<COEIROINK2Settings>.Default.Speakers.IsEmpty;

        /// <summary>
        /// Each enumeration wraps the cached entries in new COEIROINK2VoiceSpeaker objects.
        /// </summary>
        IEnumerable<IVoiceSpeaker> IVoicePlugin.Voices => SettingsBase<COEIROINK2Settings>.Default.Speakers.Select(x => new COEIROINK2VoiceSpeaker(x));

        public async Task UpdateVoicesAsync()
        {
            await SettingsBase<COEIROINK2Settings>.Default.LoadSpeakersAsync();
        }
    }
}
