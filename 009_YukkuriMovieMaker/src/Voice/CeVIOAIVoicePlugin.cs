/*
 * Exposes the CeVIO AI casts held in the shared CeVIOSettings as speakers, and refreshes that cast
 * list on request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal class CeVIOAIVoicePlugin : IVoicePlugin
    {
        public string Name => Texts.CeVIOAIVoicePluginName;

        /// <summary>
        /// Wraps the cast list lazily: each enumeration creates new speaker objects from whatever
        /// casts the settings hold at that moment.
        /// </summary>
        public IEnumerable<IVoiceSpeaker> Voices => YukkuriMovieMaker.Plugin.SettingsBase<CeVIOSettings>.Default.CeVIOAICasts.Select(c=>new CeVIOAIVoiceSpeaker(c));

        public bool CanUpdateVoices => true;

        public bool IsVoicesCached => SettingsBase<CeVIOSettings>.Default.IsCeVIOAICastChecked;

        public async Task UpdateVoicesAsync()
        {
            await YukkuriMovieMaker.Plugin.SettingsBase<CeVIOSettings>.Default.UpdateCeVIOAICastsAsync();
        }
    }
}
