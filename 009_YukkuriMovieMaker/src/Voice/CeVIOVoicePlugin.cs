/*
 * Exposes the casts stored in CeVIOSettings as voice speakers, building a new CeVIOVoiceSpeaker
 * for each cast every time Voices is enumerated. Refreshing the list and the cached flag are both
 * handed to those settings.
 */
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;
internal class CeVIOVoicePlugin : IVoicePlugin
{
    public string Name => Texts.CeVIOVoicePluginName;

    public IEnumerable<IVoiceSpeaker> Voices => Settings.CeVIOSettings.Default.CeVIOCasts.Select(c => new CeVIOVoiceSpeaker(c));

    public bool CanUpdateVoices => true;

    public bool IsVoicesCached => CeVIOSettings.Default.IsCeVIOCastChecked;

    public async Task UpdateVoicesAsync()
    {
        await CeVIOSettings.Default.UpdateCeVIOCastsAsync();
    }
}
