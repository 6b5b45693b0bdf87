using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Plugin.Shape;

/// <summary>
/// Check the IsExo flags before calling the matching Exo filter methods.
/// </summary>
public interface IShapePlugin : IPlugin
{
    /// <summary>
    /// インスタンスを作成して返す
    /// </summary>
    IShapeParameter CreateShapeParameter(SharedDataStore sharedData);

    /// <summary>
    /// Exo用のフィルタプロパティ文字列の取得に対応しているかどうか
    /// </summary>
    bool IsExoShapeSupported { get; }

    /// <summary>
    /// Exo用のマスク図形プロパティ文字列の取得に対応しているかどうか
    /// </summary>
    bool IsExoMaskSupported { get; }

    /// <summary>
    /// The group the plug-in is listed under until the user moves it; null lists it ungrouped.
    /// </summary>
    string? DefaultGroupName => null;

    /// <summary>
    /// Its place in the list until the user reorders it; lower comes first.
    /// </summary>
    int DefaultOrder => 0;
}
