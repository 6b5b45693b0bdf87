/*
 * Lists Google Cloud Text-to-Speech voices from the settings, one speaker per distinct non-blank
 * configured name, but only when the key JSON path is set and that file exists; otherwise the list
 * is empty.
 */
using System.IO;
using System.Windows;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;
class GoogleTTSVoicePlugin : IVoicePlugin
{
    public IEnumerable<IVoiceSpeaker> Voices
    {
        get
        {
            if (!string.IsNullOrEmpty(GoogleTTSSettings.Default.KeyJsonPath) && File.Exists(GoogleTTSSettings.Default.KeyJsonPath))
            {
                // Deferred and rebuilt on each get, so changes to the settings appear without an
                // update.
                var voices = GoogleTTSSettings.Default.Speakers.Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().Select(x => new GoogleTTSVoiceSpeaker(x));
                return voices;
            }
            else
            {
                return [];
            }
        }
    }

    public string Name => "Google Cloud Text-to-Speech";

    public bool CanUpdateVoices => false;

    public bool IsVoicesCached => false;

    public Task UpdateVoicesAsync()
    {
        return Task.CompletedTask;
    }
}
