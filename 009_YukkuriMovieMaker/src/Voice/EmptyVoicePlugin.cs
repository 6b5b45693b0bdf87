/*
 * Voice plugin offering one fixed NoneVoiceSpeaker, created once with the plugin; updating does
 * nothing, so the list never changes.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice;

class EmptyVoicePlugin : IVoicePlugin
{
    public string Name => Texts.EmptyVoicePluginName;

    public IEnumerable<IVoiceSpeaker> Voices { get; } = [new NoneVoiceSpeaker()];

    public bool CanUpdateVoices => false;

    public bool IsVoicesCached => false;

    public Task UpdateVoicesAsync()
    {
        return Task.CompletedTask;
    }
}
