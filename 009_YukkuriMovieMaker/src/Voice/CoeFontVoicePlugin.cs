/*
 * Offers one speaker per distinct name in CoeFontSettings.Default.Speakers, so entries named A, A
 * and B give two speakers. The list is never refreshed here, which is why UpdateVoicesAsync
 * completes at once.
 */
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;
public class CoeFontVoicePlugin : IVoicePlugin
{
    public IEnumerable<IVoiceSpeaker> Voices => CoeFontSettings.Default.Speakers.GroupBy(x => x.Name).Select(x => new CoeFontVoiceSpeaker(x.Key));

    public string Name => Texts.CoeFontVoicePluginName;

    public bool CanUpdateVoices => false;

    public bool IsVoicesCached => false;

    public Task UpdateVoicesAsync()
    {
        return Task.CompletedTask;
    }
}
