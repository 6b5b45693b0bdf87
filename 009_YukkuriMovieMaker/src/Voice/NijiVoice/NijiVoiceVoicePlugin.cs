/*
 * Exposes the enabled actors stored in NijiVoiceVoiceSettings as voice speakers and refreshes that
 * stored list through the settings on request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    class NijiVoiceVoicePlugin : IVoicePlugin
    {
        public string Name => Texts.NijiVoice;

        public IEnumerable<IVoiceSpeaker> Voices => from actor in NijiVoiceVoiceSettings.Default.Actors
                                                    where actor.IsEnabled
                                                    select new NijiVoiceVoiceSpeaker(actor);

        public bool CanUpdateVoices => true;

        /// <summary>
        /// Counts as cached when no API key is set, or when at least one actor is already stored.
        /// </summary>
        public bool IsVoicesCached => string.IsNullOrEmpty(NijiVoiceVoiceSettings.Default.ApiKey) || !NijiVoiceVoiceSettings.Default.Actors.IsEmpty;

        public async Task UpdateVoicesAsync()
        {
            await NijiVoiceVoiceSettings.Default.RefreshVoiceActorsAsync();
        }
    }
}
