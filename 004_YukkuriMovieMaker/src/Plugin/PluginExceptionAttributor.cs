/*
 * Finds which user plugin an exception came from by walking stack frames. FindCulprit flattens the
 * exception chain innermost first and reads each candidate's stack trace. It returns the first
 * frame whose declaring assembly sits under the plugin directory, named from a table that maps
 * assembly paths to plugin and effect display names. That table is built from PluginLoader's three
 * user lists, and only once all three are non-null. Failures while probing are swallowed and lead
 * either to null or to the bare file name.
 */
using System.Diagnostics;
using System.IO;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;

namespace YukkuriMovieMaker.Plugin;

/// <summary>例外がどのプラグインの処理の中で起きたかを機械的に特定するためのヘルパー</summary>
public static class PluginExceptionAttributor
{
    /// <summary>該当する構成物が見つからなかった場合の固定値（<see cref="BuildPluginNameTable"/>の引数が<see langword="null"/>、つまり認識をまだ引き渡していない場合に返す）</summary>
    private static readonly IReadOnlyDictionary<string, string[]> EmptyPluginNameTable
        = new Dictionary<string, string[]>();

    /// <summary>ユーザー構成物ファイルのパスをキーにした表示名テーブル。<see cref="PluginLoader"/>側の認識が終わるまでは値を持たないので、初回の参照時に組み立てる</summary>
    private static readonly Lazy<IReadOnlyDictionary<string, string[]>> PluginNameTable
        = new(() => BuildPluginNameTable(PluginLoader.UserPlugins, PluginLoader.UserVideoEffects, PluginLoader.UserAudioEffects));

    /// <summary>スタックトレースからユーザープラグインのアセンブリに属する最初のフレームを探し、そのプラグインを返す</summary>
    public static PluginCulprit? FindCulprit(Exception? exception)
    {
        if (exception is null)
        {
            return null;
        }

        // Inner exceptions come first, so the frames nearest the original throw are tried before
        // the frames of wrapping exceptions.
        foreach (var candidate in Flatten(exception))
        {
            StackTrace stackTrace;
            // A candidate whose stack trace cannot be built is skipped rather than ending the
            // search.
            try
            {
                stackTrace = new StackTrace(candidate, fNeedFileInfo: false);
            }
            catch
            {
                continue;
            }

            var frames = stackTrace.GetFrames();
            if (frames is null)
            {
                continue;
            }

            // Frame 0 is the throwing method, so the first match is the plugin method closest to
            // the throw.
            foreach (var frame in frames)
            {
                // Frames with no method or no declaring type, such as dynamic methods, are passed
                // over.
                var assembly = frame.GetMethod()?.DeclaringType?.Assembly;
                if (assembly is not null && TryGetPlugin(assembly, out var culprit))
                {
                    return culprit;
                }
            }
        }

        return null;
    }

    /// <summary>入れ子の例外を内側から外側へ並び直す（最も内側の例外を最初に返し、集約例外の子要素も展開する）</summary>
    private static IEnumerable<Exception> Flatten(Exception e)
    {
        // Example: Aggregate{A(inner B), C} yields B, A, C and then the aggregate itself.
        if (e is AggregateException aggregate)
        {
            foreach (var inner in aggregate.InnerExceptions)
            {
                foreach (var deepInner in Flatten(inner))
                {
                    yield return deepInner;
                }
            }
        }
        else if (e.InnerException is { } inner)
        {
            foreach (var deepInner in Flatten(inner))
            {
                yield return deepInner;
            }
        }

        yield return e;
    }

    private static bool TryGetPlugin(System.Reflection.Assembly assembly, out PluginCulprit? culprit)
    {
        culprit = null;

        // Location throws for dynamic assemblies and is empty for assemblies loaded from bytes;
        // both count as not a plugin.
        string location;
        try
        {
            location = assembly.Location;
        }
        catch
        {
            return false;
        }
        if (string.IsNullOrEmpty(location))
        {
            return false;
        }

        if (!IsUserPluginAssembly(location))
        {
            return false;
        }

        // Example: a DLL registering plugin P and video effect V gives "P, V". A DLL missing from
        // the table falls back to its file name without extension.
        var name = GetPluginNameTable().TryGetValue(location, out var names) && names.Length > 0
            ? string.Join(", ", names)
            : Path.GetFileNameWithoutExtension(location);
        culprit = new PluginCulprit(name, Path.GetFileName(location), location);
        return true;
    }

    /// <summary>プラグインのフォルダ配下にあるかを判定する</summary>
    private static bool IsUserPluginAssembly(string location)
    {
        var pluginDirectory = AppDirectories.PluginDirectory;
        if (string.IsNullOrEmpty(pluginDirectory))
        {
            return false;
        }

        try
        {
            // Only the containing directory is compared, so a DLL in any subfolder of the plugin
            // directory also matches.
            var assemblyDirectory = Path.GetDirectoryName(Path.GetFullPath(location));
            if (assemblyDirectory is null)
            {
                return false;
            }

            var pluginDirectoryFull = Path.GetFullPath(pluginDirectory);
            return assemblyDirectory.StartsWith(pluginDirectoryFull, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            // Path errors such as invalid characters count the assembly as outside the plugin
            // directory.
            return false;
        }
    }

    /// <summary>認識済みのユーザー構成物テーブル。<see cref="PluginLoader"/>側が認識を終えていないときは空の固定値を返す</summary>
    private static IReadOnlyDictionary<string, string[]> GetPluginNameTable() =>
        GetPluginNameTable(PluginLoader.UserPlugins, PluginLoader.UserVideoEffects, PluginLoader.UserAudioEffects, PluginNameTable);

    /// <summary>認識済みのユーザー構成物テーブル。認識をまだ引き渡していないとき（引数が未設定なとき）は空のテーブルを返す</summary>
    internal static IReadOnlyDictionary<string, string[]> GetPluginNameTable(
        IEnumerable<IPlugin>? userPlugins,
        IEnumerable<Type>? userVideoEffects,
        IEnumerable<Type>? userAudioEffects,
        Lazy<IReadOnlyDictionary<string, string[]>> pluginNameTable)
    {
        return userPlugins is null || userVideoEffects is null || userAudioEffects is null
            ? EmptyPluginNameTable // 認識をまだ引き渡していない間に見にきても、一度見た結果を残さないように素通りで返す
            : pluginNameTable.Value;
    }

    /// <summary>認識済みのユーザー構成物一覧からテーブルを組み立てる</summary>
    /// <remarks>一つのDLLから複数のクラスを登録することがあるので、同じDLLに複数の表示名を引けるようにして返す</remarks>
    internal static IReadOnlyDictionary<string, string[]> BuildPluginNameTable(
        IEnumerable<IPlugin>? userPlugins,
        IEnumerable<Type>? userVideoEffects,
        IEnumerable<Type>? userAudioEffects)
    {
        if (userPlugins is null || userVideoEffects is null || userAudioEffects is null)
        {
            return EmptyPluginNameTable;
        }

        try
        {
            // 翻訳データだけのプラグインは表示名をテーブルから外す
            var plugins = userPlugins
                .Where(plugin => !plugin.IsLocalizeOnlyPlugin())
                .Select(plugin => (plugin.GetType().Assembly.Location, plugin.Name));
            // These queries are lazy and run inside ToDictionary within the try, so exceptions
            // from plugin names or effect factories are caught below.
            var videoEffects = userVideoEffects
                .Select(type => (type.Assembly.Location, new VideoEffectFactory(type).Name));
            var audioEffects = userAudioEffects
                .Select(type => (type.Assembly.Location, new AudioEffectFactory(type).Name));

            // Entries with an empty Location are dropped, and the rest are grouped by path
            // ignoring case. Example: (C:\p\A.dll, X), (c:\p\a.dll, X), (C:\p\A.dll, Y) gives key
            // C:\p\A.dll → [X, Y]. The resulting dictionary uses the default case-sensitive
            // comparer.
            return new[] { plugins, videoEffects, audioEffects }
                .SelectMany(_ => _)
                .Where(_ => !string.IsNullOrEmpty(_.Location))
                .GroupBy(_ => _.Location, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(
                    _ => _.Key,
                    _ => _.Select(_ => _.Name).Distinct().ToArray());
        }
        catch
        {
            return EmptyPluginNameTable; // 例外はすべて拾って空テーブルに畳む
        }
    }

    /// <summary>
    /// Name holds the joined display names or the file name, FileName the DLL file name, and
    /// Location its full path.
    /// </summary>
    public record PluginCulprit(string Name, string FileName, string Location);
}
