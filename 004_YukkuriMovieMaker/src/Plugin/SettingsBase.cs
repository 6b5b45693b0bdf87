/*
 * Loads and saves one settings object per settings type as JSON, with one folder per app version.
 * The first access to Default walks the version folders from the current version downward, trying
 * each folder's file and then its .bak copy. If none of them loads, it falls back to a freshly
 * initialized instance. Save writes into the current version's folder after copying the previous
 * file to .bak, then prunes older version folders. Any instance that Load returns has had
 * Initialize called first.
 */
using Json = YukkuriMovieMaker.Json.Json;

namespace YukkuriMovieMaker.Plugin;

public abstract class SettingsBase<T> : Commons.ValidatableBindable, ISetting where T : class, ISetting, new()
{
    /// <summary>
    /// Number of strictly older version folders that DeleteOldSettings keeps; the current version's
    /// folder is never among the candidates.
    /// </summary>
    private const int NumberOfOldSettingsToLeave = 10;

    private static readonly string settingsName = typeof(T).FullName ?? typeof(T).Name;
    private static readonly string settingsDirectoryPath = Commons.AppDirectories.SettingDirectory;
    protected static readonly Version currentVersion = Commons.AppVersion.Current;

    /// <summary>
    /// Built once per closed type T on first use. The static fields above are set before this
    /// because static initializers run in declaration order, and Load depends on them.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public static T Default { get; } = Load();

    public abstract SettingsCategory Category { get; }
    public abstract string Name { get; }
    public abstract bool HasSettingView { get; }
    public abstract object SettingView { get; }

    public abstract void Initialize();

    public virtual void Save()
    {
        try
        {
            var path = GetSettingFilePath(currentVersion);

            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            if (File.Exists(path))
            {
                // Keeps the previous file so that Load(version, true) has something to fall back
                // on if the file written below cannot be read.
                File.Copy(path, path + ".bak", true);
            }

            YukkuriMovieMaker.Json.Json.Save(this, path);

            DeleteOldSettings();
        }
        catch (Exception ex)
        {
            // Failures are logged and not rethrown, so callers see Save return normally either
            // way.
            Commons.Log.Default.Write("設定の保存に失敗しました: " + GetType().Name, ex);
        }
    }

    private static string GetSettingFilePath(Version version)
    {
        return Path.Combine(settingsDirectoryPath, $"{version}", settingsName + ".json");
    }

    private static IEnumerable<Version> GetVersions()
    {
        if (Directory.Exists(settingsDirectoryPath))
        {
            return Directory.GetDirectories(Path.Combine(settingsDirectoryPath), "*.*.*.*")
                .Select(x => Path.GetFileName(x))
                .OfType<string>()
                .Select(x =>
                {
                    if (Version.TryParse(x, out var v)) return v;
                    return null;
                })
                .OfType<Version>()
                .Where(x => x <= currentVersion)
                .OrderByDescending(x => x);
        }

        return [];
    }

    private static T Load()
    {
        foreach (var version in GetVersions())
        {
            // For each version the main file is tried before its backup; only when both give null
            // does the loop move to the next older version.
            var instance = Load(version, false) ?? Load(version, true);
            if (instance is not null)
            {
                return instance;
            }
        }

        return CreateNewInstance();
    }

    private static T? Load(Version version, bool loadBackup)
    {
        T? result = null;
        try
        {
            var path = GetSettingFilePath(version);
            if (loadBackup)
            {
                path += ".bak";
            }

            // A missing file yields null without logging, while a parse failure is logged and also
            // yields null.
            if (File.Exists(path))
            {
                result = Json.Json.Load<T>(path);
            }
        }
        catch (Exception ex)
        {
            if (loadBackup)
            {
                Commons.Log.Default.Write(string.Format(Resources.Localization.Texts.LoadBackUpSettingsFileFailedMessage, version, typeof(T).Name), ex);
            }
            else 
            {
                Commons.Log.Default.Write(string.Format(Resources.Localization.Texts.LoadSettingsFileFailedMessage, version, typeof(T).Name), ex);
            }
            
        }

        (result as ISetting)?.Initialize();

        return result;
    }

    private static T CreateNewInstance()
    {
        T instance = new();
        instance.Initialize();
        return instance;
    }

    private static void DeleteOldSettings()
    {
        if (!Directory.Exists(settingsDirectoryPath)) return;

        // Only versions older than the current one are candidates. The newest ten are skipped and
        // the rest deleted, so with twelve older folders the two oldest go.
        var directories = Directory.GetDirectories(settingsDirectoryPath, "*.*.*.*")
            .Select(x => Path.GetFileName(x))
            .OfType<string>()
            .Select(x =>
            {
                if (Version.TryParse(x, out var v)) return v;
                return null;
            })
            .OfType<Version>()
            .Where(x => x < currentVersion)
            .OrderByDescending(x => x)
            .Skip(NumberOfOldSettingsToLeave)
            .Select(x => Path.Combine(settingsDirectoryPath, x.ToString()));

        foreach (var item in directories)
        {
            try
            {
                // Each folder is deleted on its own; an exception for one is swallowed and the
                // loop carries on.
                Directory.Delete(item, true);
            }
            catch
            {
            }
        }
    }
}
