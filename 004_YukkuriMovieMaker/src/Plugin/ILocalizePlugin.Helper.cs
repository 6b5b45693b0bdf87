namespace YukkuriMovieMaker.Plugin;

/// <summary><see cref="ILocalizePlugin"/>のほかにプラグインとしての機能を持たないかの判定</summary>
internal static class LocalizePluginEx
{
    /// <remarks>
    /// <see cref="IPlugin"/>と<see cref="ILocalizePlugin"/>以外に<see cref="IPlugin"/>を継承したインターフェースを実装していなければ翻訳データ専用と判定する。
    /// </remarks>
    public static bool IsLocalizeOnlyPlugin(this IPlugin plugin) =>
        plugin is ILocalizePlugin
        && !plugin.GetType().GetInterfaces().Any(i => i != typeof(IPlugin) && i != typeof(ILocalizePlugin) && typeof(IPlugin).IsAssignableFrom(i));
}
