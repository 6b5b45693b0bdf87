using System.Windows;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice;

/// <summary>
/// Fixed set of command-line voices, one per supported text format.
/// </summary>
class CommandLineVoicePlugin : IVoicePlugin
{
    public string Name => Texts.CommandLineVoicePluginName;

    /// <summary>
    /// Created once per plugin instance; the list never changes, matching CanUpdateVoices being
    /// false.
    /// </summary>
    public IEnumerable<IVoiceSpeaker> Voices { get; } =
    [
        new CommandLineVoiceSpeaker(Texts.CommandLineJa, "ja", SupportedTextFormat.Text),
        new CommandLineVoiceSpeaker(Texts.CommandLineEn, "en", SupportedTextFormat.Pronounce),
        new CommandLineVoiceSpeaker(Texts.CommandLineYukkuri, "yukkuri", SupportedTextFormat.Yukkuri),
        new CommandLineVoiceSpeaker(Texts.CommandLineYukkuriLite, "yukkuri_lite", SupportedTextFormat.YukkuriLite),
    ];

    public bool CanUpdateVoices => false;

    public bool IsVoicesCached => false;

    public Task UpdateVoicesAsync()
    {
        return Task.CompletedTask;
    }
}
