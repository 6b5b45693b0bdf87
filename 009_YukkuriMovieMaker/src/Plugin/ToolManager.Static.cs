/*
 * Lists the tool plugins supplied by the plugin loader.
 */
namespace YukkuriMovieMaker.Plugin;

public static partial class ToolManager
{
    public static IEnumerable<IToolPlugin> Tools => PluginLoader.ToolPlugins;
}
