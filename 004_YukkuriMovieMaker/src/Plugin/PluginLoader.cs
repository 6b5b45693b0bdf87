/*
 * Discovers plugins once, in a static constructor, by creating an instance of every concrete
 * IPlugin type in PluginAssemblyLoader.Assemblies, and exposes them as a fixed list with per-kind
 * views filtered through OfType. Setting objects are gathered from each ISetting type's static
 * Default, and effect types are collected by interface and attribute, both with and without the
 * built-in ones. Audio, video and image file source plugins are also kept in arrays sorted by the
 * name lists in PluginLoaderSettings. The constructor first reconciles those lists with the user
 * plugins it found, then sorts, and re-sorts whenever the settings raise PropertyChanged.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Plugin.Tachie;

namespace YukkuriMovieMaker.Plugin;

public class PluginLoader
{
    /// <summary>
    /// Snapshots of the file source plugins in the saved order, replaced wholesale by
    /// UpdatePluginOrder rather than changed in place, so an enumeration already handed out keeps
    /// its old order.
    /// </summary>
    private static IAudioFileSourcePlugin[] orderedAudioSourcePlugins;
    private static IVideoFileSourcePlugin[] orderedVideoSourcePlugins;
    private static IImageFileSourcePlugin[] orderedImageSourcePlugins;

    /// <summary>
    /// プラグイン
    /// </summary>
    public static IEnumerable<IPlugin> Plugins
    {
        // Set once in the static constructor and sorted by PluginOrderAttribute; every OfType
        // property below filters this list again each time it is enumerated.
        get;
        private set;
    }

    /// <summary>
    /// プラグイン設定
    /// </summary>
    public static IEnumerable<ISetting> Settings
    {
        get;
    }

    /// <summary>
    /// ユーザープラグイン
    /// </summary>
    public static IEnumerable<IPlugin> UserPlugins
    {
        // Subset of Plugins for which IsUserPlugin holds, in the same order; only these contribute
        // names to the saved file source order lists.
        get;
    }

    /// <summary>
    /// 音声ファイル読み込みプラグイン
    /// </summary>
    public static IEnumerable<IAudioFileSourcePlugin> AudioFileSourcePlugins => orderedAudioSourcePlugins;

    /// <summary>
    /// 動画ファイル読み込みプラグイン
    /// </summary>
    public static IEnumerable<IVideoFileSourcePlugin> VideoFileSourcePlugins => orderedVideoSourcePlugins;

    /// <summary>
    /// 画像ファイル読み込みプラグイン
    /// </summary>
    public static IEnumerable<IImageFileSourcePlugin> ImageFileSourcePlugins => orderedImageSourcePlugins;

    /// <summary>
    /// 立ち絵プラグイン
    /// </summary>
    public static IEnumerable<ITachiePlugin> TachiePlugins => Plugins.OfType<ITachiePlugin>();

    /// <summary>
    /// 動画出力プラグイン
    /// </summary>
    public static IEnumerable<FileWriter.IVideoFileWriterPlugin> VideoFileWriterPlugins => Plugins.OfType<FileWriter.IVideoFileWriterPlugin>();

    /// <summary>
    /// ローカライズ用プラグイン
    /// </summary>
    public static IEnumerable<ILocalizePlugin> LocalizePlugins => Plugins.OfType<ILocalizePlugin>();

    /// <summary>
    /// テキスト補完プラグイン
    /// </summary>
    public static IEnumerable<TextCompletion.ITextCompletionPlugin> TextCompletionPlugins => Plugins.OfType<TextCompletion.ITextCompletionPlugin>();

    /// <summary>
    /// 文字起こしプラグイン
    /// </summary>
    public static IEnumerable<Transcription.ITranscriptionPlugin> TranscriptionPlugins => Plugins.OfType<Transcription.ITranscriptionPlugin>();

    /// <summary>
    /// ボイス区間検出プラグイン
    /// </summary>
    public static IEnumerable<VoiceActivityDetector.IVoiceActivityDetectorPlugin> VoiceActivityDetectorPlugins => Plugins.OfType<VoiceActivityDetector.IVoiceActivityDetectorPlugin>();

    /// <summary>
    /// ツールプラグイン
    /// </summary>
    public static IEnumerable<IToolPlugin> ToolPlugins => Plugins.OfType<IToolPlugin>();

    /// <summary>
    /// 読み上げプラグイン
    /// </summary>
    public static IEnumerable<Voice.IVoicePlugin> VoicePlugins => Plugins.OfType<Voice.IVoicePlugin>();

    /// <summary>
    /// 図形プラグイン
    /// </summary>
    public static IEnumerable<Shape.IShapePlugin> ShapePlugins => Plugins.OfType<Shape.IShapePlugin>();

    /// <summary>
    /// 音声波形プラグイン
    /// </summary>
    public static IEnumerable<Shape.IAudioSpectrumPlugin> AudioSpectrumPlugins => Plugins.OfType<Shape.IAudioSpectrumPlugin>();

    /// <summary>
    /// トランジションプラグイン
    /// </summary>
    public static IEnumerable<Transition.ITransitionPlugin> TransitionPlugins => Plugins.OfType<Transition.ITransitionPlugin>();

    /// <summary>
    /// 描画方法プラグイン
    /// </summary>
    public static IEnumerable<Brush.IBrushPlugin> BrushPlugins => Plugins.OfType<Brush.IBrushPlugin>();

    /// <summary>
    /// 映像エフェクト
    /// </summary>
    public static IEnumerable<Type> VideoEffects
    {
        // Every concrete IVideoEffect type carrying VideoEffectAttribute across the loaded
        // assemblies, built-in ones included; UserVideoEffects is the subset that passes
        // IsUserEffectType.
        get;
    }

    /// <summary>
    /// 音声エフェクト
    /// </summary>
    public static IEnumerable<Type> AudioEffects
    {
        get;
    }

    /// <summary>
    /// ユーザー映像エフェクト
    /// </summary>
    public static IEnumerable<Type> UserVideoEffects
    {
        get;
    }

    /// <summary>
    /// ユーザー音声エフェクト
    /// </summary>
    public static IEnumerable<Type> UserAudioEffects
    {
        get;
    }

    static PluginLoader()
    {
        var plugins = new List<IPlugin>();
        // Each concrete IPlugin type is created through its parameterless constructor; OrderBy is
        // stable, so plugins with equal order values, including all unmarked ones at int.MaxValue,
        // keep their discovery order.
        plugins.AddRange(GetDerivedTypesOf<IPlugin>().Select(Activator.CreateInstance).OfType<IPlugin>().OrderBy(GetPluginOrder));
        Plugins = new ReadOnlyCollection<IPlugin>(plugins);

        var settings = new List<ISetting>();
        // A setting type is read through the static Default property of its base type, declared
        // there or further up (EffectTypeListSettingsBase<T> inherits SettingsBase<T>'s), so a type
        // whose bases have no Default is skipped.
        settings.AddRange(GetDerivedTypesOf<ISetting>().Select(x => x.BaseType?.GetProperty("Default", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null)).OfType<ISetting>());
        Settings = new ReadOnlyCollection<ISetting>(settings);

        var userPlugins = new List<IPlugin>();
        // Filters the already sorted Plugins, so UserPlugins shares their order and instances
        // rather than creating new ones.
        userPlugins.AddRange(Plugins.Where(p => p.IsUserPlugin()));
        UserPlugins = new ReadOnlyCollection<IPlugin>(userPlugins);
        // Removal must come before addition: Intersect keeps only saved names that still match a
        // user file source plugin, in saved order, and Union then appends newly found names at the
        // end. Example: saved [A, B, X] with user plugins [B, C, A] becomes [A, B], then [A, B,
        // C].
        RemoveOldPluginSettings();
        AddNewPluginSettings();
        // Subscribed only after the lists are rewritten, so those assignments do not reach the
        // handler; the explicit UpdatePluginOrder call below performs the first sort.
        PluginLoaderSettings.Default.PropertyChanged += Default_PropertyChanged;

        // Effect types are scanned straight from the assemblies rather than from Plugins, and are
        // listed as types without being instantiated.
        VideoEffects = GetVideoEffects(PluginAssemblyLoader.Assemblies, false);
        AudioEffects = GetAudioEffects(PluginAssemblyLoader.Assemblies, false);
        UserVideoEffects = GetVideoEffects(PluginAssemblyLoader.Assemblies, true);
        UserAudioEffects = GetAudioEffects(PluginAssemblyLoader.Assemblies, true);

        // Must run last, because it reads Plugins and the reconciled settings. It is also what
        // first assigns the three ordered arrays, which the file source properties would otherwise
        // return as null.
        UpdatePluginOrder();
    }

    private static void RemoveOldPluginSettings()
    {
        // Names are compared as type FullName strings; built-in file source plugins are never
        // listed here, because only UserPlugins contribute names.
        PluginLoaderSettings.Default.AudioFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.AudioFileSourcePlugins.Intersect(UserPlugins.OfType<IAudioFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
        PluginLoaderSettings.Default.VideoFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.VideoFileSourcePlugins.Intersect(UserPlugins.OfType<IVideoFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
        PluginLoaderSettings.Default.ImageFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.ImageFileSourcePlugins.Intersect(UserPlugins.OfType<IImageFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
    }

    private static void AddNewPluginSettings()
    {
        // Names already present keep their positions, and Union drops duplicates, so each user
        // plugin appears at most once.
        PluginLoaderSettings.Default.AudioFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.AudioFileSourcePlugins.Union(UserPlugins.OfType<IAudioFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
        PluginLoaderSettings.Default.VideoFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.VideoFileSourcePlugins.Union(UserPlugins.OfType<IVideoFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
        PluginLoaderSettings.Default.ImageFileSourcePlugins = ImmutableList.Create(PluginLoaderSettings.Default.ImageFileSourcePlugins.Union(UserPlugins.OfType<IImageFileSourcePlugin>().Select(x => x.GetType().FullName).OfType<string>()).ToArray());
    }

    private static Type[] GetAudioEffects(IEnumerable<Assembly> assemblies, bool ignoreStandardEffects)
    {
        // With ignoreStandardEffects false every type is considered; with true, only types that
        // pass IsUserEffectType. A candidate must be concrete, implement IAudioEffect directly or
        // through a base, and carry AudioEffectAttribute, inherited attributes included.
        return assemblies.SelectMany(x => x.GetTypes())
                    .Where(x => !ignoreStandardEffects || x.IsUserEffectType())
                    .Where(type => type is { IsInterface: false, IsAbstract: false } && type.GetInterfaces().Contains(typeof(IAudioEffect)) && type.GetCustomAttributes(typeof(AudioEffectAttribute), true).FirstOrDefault() is AudioEffectAttribute).ToArray();
    }

    private static Type[] GetVideoEffects(IEnumerable<Assembly> assemblies, bool ignoreStandardEffects)
    {
        // Same filter as GetAudioEffects, using IVideoEffect and VideoEffectAttribute.
        return assemblies.SelectMany(x => x.GetTypes())
                    .Where(x => !ignoreStandardEffects || x.IsUserEffectType())
                    .Where(type => type is { IsInterface: false, IsAbstract: false } && type.GetInterfaces().Contains(typeof(IVideoEffect)) && type.GetCustomAttributes(typeof(VideoEffectAttribute), true).FirstOrDefault() is VideoEffectAttribute).ToArray();
    }

    /// <summary>
    /// Reacts to a change of any settings property, not only the three lists, by rebuilding all
    /// three sorted arrays.
    /// </summary>
    private static void Default_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        UpdatePluginOrder();
    }

    private static int GetPluginOrder(IPlugin plugin)
    {
        // Unmarked plugins get int.MaxValue, so they sort after any plugin marked with a smaller
        // value; for example, orders 5, 1 and unmarked sort as 1, 5, unmarked.
        return plugin.GetType().GetCustomAttribute<PluginOrderAttribute>()?.Order ?? int.MaxValue;
    }

    /// <summary>
    /// Tells nullable analysis that the three arrays are non-null after this call, which lets the
    /// static constructor satisfy them by ending with it.
    /// </summary>
    [MemberNotNull(
        nameof(orderedAudioSourcePlugins),
        nameof(orderedVideoSourcePlugins),
        nameof(orderedImageSourcePlugins)
    )]
    private static void UpdatePluginOrder()
    {
        // Each kind is taken from Plugins rather than UserPlugins, so built-in sources are
        // included. Unlisted ones get int.MaxValue and, because the sort is stable, follow the
        // listed ones in Plugins order.
        orderedAudioSourcePlugins = Plugins.OfType<IAudioFileSourcePlugin>().OrderBy(x => GetOrderIndex(PluginLoaderSettings.Default.AudioFileSourcePlugins, x.GetType().FullName ?? string.Empty)).ToArray();
        orderedVideoSourcePlugins = Plugins.OfType<IVideoFileSourcePlugin>().OrderBy(x => GetOrderIndex(PluginLoaderSettings.Default.VideoFileSourcePlugins, x.GetType().FullName ?? string.Empty)).ToArray();
        orderedImageSourcePlugins = Plugins.OfType<IImageFileSourcePlugin>().OrderBy(x => GetOrderIndex(PluginLoaderSettings.Default.ImageFileSourcePlugins, x.GetType().FullName ?? string.Empty)).ToArray();
    }

    private static int GetOrderIndex(ImmutableList<string> plugins, string pluginName)
    {
        var i = plugins.IndexOf(pluginName);
        // IndexOf returns -1 for an unknown name, and mapping that to int.MaxValue puts it last.
        // With the list [A, B], A gives 0, B gives 1 and C gives int.MaxValue.
        if (i < 0) i = int.MaxValue;
        return i;
    }

    /// <summary>
    /// FullNameからプラグインを取得する
    /// </summary>
    /// <param name="fullName">プラグインのFullName</param>
    public static IPlugin? GetPlugin(string fullName)
    {
        // Matches on exact FullName and returns the first match in Plugins order, or null when
        // nothing matches.
        return Plugins.FirstOrDefault(x => x.GetType().FullName == fullName);
    }

    /// <summary>
    /// プラグインのタイプからプラグインを取得する
    /// </summary>
    /// <param name="type">プラグインのType</param>
    public static IPlugin? GetPlugin(Type type)
    {
        // Uses exact type equality, so a plugin whose type only derives from the given type is not
        // returned.
        return Plugins.FirstOrDefault(x => x.GetType() == type);
    }

    /// <summary>
    /// 指定した型の派生型を取得する
    /// </summary>
    /// <typeparam name="T">基底の型</typeparam>
    public static IEnumerable<Type> GetDerivedTypesOf<T>()
    {
        return GetDerivedTypesOf(typeof(T));
    }

    public static IEnumerable<Type> GetDerivedTypesOf(Type type)
    {
        // Lazy, so the assemblies are rescanned each time the result is enumerated. Interfaces
        // match their implementers and classes match strict subclasses, which excludes the class
        // itself; any other kind of type matches nothing.
        return PluginAssemblyLoader.Assemblies.SelectMany(x => x.GetTypes())
                    .Where(x => x.IsInterface == false && x.IsAbstract == false)
                    .Where(x =>
                        type.IsInterface && x.GetInterfaces().Contains(type) ||
                        type.IsClass && x.IsSubclassOf(type));
    }

    public static T GetPrimaryPlugin<T>()
        where T : class, IPlugin
    {
        // A T marked with PrimaryPluginAttribute wins; when several are marked, the first in
        // Plugins order is taken.
        var plugin = Plugins
            .OfType<T>()
            .FirstOrDefault(x => x.GetType().GetCustomAttribute<PrimaryPluginAttribute>() is not null);

        // Falls back to the first T in Plugins order; First throws InvalidOperationException when
        // no plugin of type T exists.
        plugin ??= Plugins.OfType<T>().First();
        return plugin;
    }
    public static Type GetPrimaryPluginType<T>()
        where T : class, IPlugin
    {
        return GetPrimaryPlugin<T>().GetType();
    }

}
/// <summary>
/// プラグイン用拡張
/// </summary>
internal static class PluginUtil
{
    /// <summary>
    /// ユーザープラグインか
    /// </summary>
    public static bool IsUserPlugin(this IPlugin plugin)
    {
        // The directory of the assembly file is compared with AppDirectories.AppDirectory as an
        // exact string.
        var pluginDirectory = Path.GetDirectoryName(plugin.GetType().Assembly.Location);
        // A plugin counts as a user plugin if it reports Details or was loaded from outside the
        // application directory.
        return plugin.Details is not null || AppDirectories.AppDirectory != pluginDirectory;
    }
    public static bool IsUserEffectType(this Type type)
    {
        // For effect types, PluginDetailsAttribute plays the role that Details plays for plugins.
        if (type.GetCustomAttribute<PluginDetailsAttribute>() is not null)
        {
            return true;
        }

        // Otherwise, as in IsUserPlugin, an assembly outside the application directory marks the
        // type as a user effect.
        var directoryName = Path.GetDirectoryName(type.Assembly.Location);
        return AppDirectories.AppDirectory != directoryName;
    }
}
