using System.Windows;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;

/// <summary>
/// One command-line voice per command registered in CommandLineSettings.
/// </summary>
class CommandLineVoicePlugin : IVoicePlugin
{
    public string Name => Texts.CommandLineVoicePluginName;

    /// <summary>
    /// Read anew on each get, so commands added or removed in the settings are listed without an
    /// update.
    /// </summary>
    public IEnumerable<IVoiceSpeaker> Voices => CommandLineSettings.Default.Commands.Select(x => new CommandLineVoiceSpeaker(x));

    public bool CanUpdateVoices => false;

    public bool IsVoicesCached => false;

    public Task UpdateVoicesAsync()
    {
        return Task.CompletedTask;
    }
}
