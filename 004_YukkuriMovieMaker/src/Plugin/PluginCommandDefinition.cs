/*
 * Replaces defaults such as the name and shortcut keys of the command given by Id. It supplies no
 * binding, so CreateBinding returns null.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin;

/// <summary>ゆっくりMovieMakerが持つコマンドの既定値を差し替えるプラグイン</summary>
public abstract class PluginCommandDefinition : PluginCommandBase
{
    /// <summary>差し替え対象のコマンドID</summary>
    public abstract ICommandId Id { get; }

    internal sealed override ICommandId GetId() => Id;
    internal sealed override CommandBinding? CreateBinding(Func<bool> canExecuteGate) => null;
}
