/*
 * Records a plugin DLL that failed to load, together with a one-line cause for display.
 */
namespace YukkuriMovieMaker.Plugin;

/// <summary>プラグインとして認識されているが<see cref="PluginLoader.LoadedPlugins"/>（<see cref="PluginLoader.LoadedVideoEffects"/>・<see cref="PluginLoader.LoadedAudioEffects"/>）に含まれていないDLL</summary>
/// <param name="FilePath">DLLのパス</param>
/// <param name="Exception">読み込みに失敗した原因</param>
public sealed record IncompatiblePluginAssembly(string FilePath, Exception Exception)
{
    /// <summary>一覧に表示する失敗理由</summary>
    public string CauseMessage
    {
        get
        {
            // For a ReflectionTypeLoadException, the first non-null loader exception is used. Any
            // other exception is used as it is.
            var cause = (Exception as System.Reflection.ReflectionTypeLoadException)?
                            .LoaderExceptions.OfType<Exception>().FirstOrDefault()
                        ?? Exception;
            // Only the first non-empty line of the message is kept. A message made only of line
            // breaks gives an empty string.
            return cause.Message.Split(["\r\n", "\n"], StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
        }
    }
}
