/*
 * Wraps a failure to create a plugin instance. It keeps the plugin type and builds a localized
 * message from the app version, the assembly path, the type's full name and the inner exception's
 * messages.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin;

public class FailedToCreatePluginInstanceException(Type pluginType, Exception innerException)
    : Exception(CreateMessage(pluginType, innerException), innerException)
{
    public Type PluginType { get; } = pluginType;

    private static string CreateMessage(Type pluginType, Exception innerException)
    {
        var version = AppVersion.Current;
        var appDirectory = AppDirectories.AppDirectory;
        var assemblyPath = pluginType.Assembly.Location;
        // With app directory C:\App and assembly C:\App\Plugin\A.dll this yields Plugin\A.dll,
        // because the +1 skips the separator. A path outside the app directory is kept whole.
        var assemblyName = assemblyPath.StartsWith(appDirectory) && assemblyPath.Length > appDirectory.Length + 1
            ? assemblyPath[(appDirectory.Length + 1)..]
            : assemblyPath;
        var typeName = pluginType.FullName;
        var message = $"{innerException.Message}\r\n{innerException.InnerException?.Message}";

        return string.Format(Texts.FailedToCreatePluginInstanceExceptionMessage, $"v{version}", assemblyName, typeName, message);
    }
}
