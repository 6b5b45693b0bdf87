/*
 * Saves every plugin-supplied setting by calling Save on each one, in the order the plugin loader
 * lists them.
 */
using YukkuriMovieMaker.Plugin.Tachie;

namespace YukkuriMovieMaker.Plugin;

internal static class SettingManager
{
    public static IEnumerable<ISetting> Settings => PluginLoader.Settings;

    public static void SaveAll()
    {
        foreach (var setting in Settings)
        {
            setting.Save();
        }
    }
}
