/*
 * Defines what each plugin exposes; details and updater default to null unless overridden.
 */
using YukkuriMovieMaker.Plugin.Update;

namespace YukkuriMovieMaker.Plugin
{
    public interface IPlugin
    {
        string Name { get; }

        PluginDetailsAttribute? Details => null;

        [Obsolete("Beta版。将来のアップデートで変更される可能性があります")]
        IPluginUpdater? Updater => null;
    }

}
