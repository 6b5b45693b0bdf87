/*
 * Sends tachie object creation to the plugin whose runtime type matches the requested type. If no
 * plugin matches, the factory methods return null, HasScriptFile returns false and
 * CreateScriptFile does nothing.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie;

/// <summary>
/// 立ち絵ファイルを作成する
/// </summary>
internal static class TachieSourceFactory
{
    internal static IEnumerable<ITachiePlugin> Plugins { get; } = PluginLoader.TachiePlugins;
    /// <summary>
    /// Matches the exact runtime type only, so a subclass of a plugin type finds nothing. The first
    /// match wins.
    /// </summary>
    static ITachiePlugin? GetPlugin(Type type) => Plugins.FirstOrDefault(p => p.GetType() == type);

    internal static ITachieSource? CreateSource(IGraphicsDevicesAndContext devices, Type type) => GetPlugin(type)?.CreateTachieSource(devices);
    internal static ITachieCharacterParameter? CreateCharacterParameter(Type type) => GetPlugin(type)?.CreateCharacterParameter();
    internal static ITachieItemParameter? CreateItemParameter(Type type) => GetPlugin(type)?.CreateItemParameter();
    internal static ITachieFaceParameter? CreateFaceParameter(Type type) => GetPlugin(type)?.CreateFaceParameter();
    internal static bool HasScriptFile(Type type) => GetPlugin(type)?.HasScriptFile == true;
    internal static void CreateScriptFile(Type type, string scriptDirectoryPath) => GetPlugin(type)?.CreateScriptFile(scriptDirectoryPath);
}
