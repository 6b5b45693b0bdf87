/*
 * Typed base for plugin commands. Subclasses supply an id, Execute and CanExecute. CreateBinding
 * turns these into a CommandBinding through CommandRegistry and requires both the host's gate and
 * the command's own check. The parameterless variant forwards the NoParameter overloads to
 * Execute() and CanExecute().
 */
using System.Windows.Input;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin;

/// <summary>プラグインが定義できるコマンド</summary>
/// <typeparam name="TParameter">コマンドの引数の型（必要ないときは<see cref="NoParameter"/>）</typeparam>
public abstract class PluginCommand<TParameter> : PluginCommandBase
{
    /// <summary>コマンドID（<see cref="Name"/>を変更してもこの値は保持される）</summary>
    public abstract ICommandId<TParameter> Id { get; }

    /// <summary>コマンドを実行</summary>
    /// <param name="parameter">コマンドへの引数</param>
    public abstract void Execute(TParameter parameter);

    /// <inheritdoc/>
    public sealed override bool SupportsShortcutKey => typeof(TParameter) == typeof(NoParameter);

    /// <summary>コマンドが実行できるか判定</summary>
    public virtual bool CanExecute(TParameter parameter) => true;

    internal sealed override ICommandId GetId() => Id;

    internal sealed override CommandBinding CreateBinding(Func<bool> canExecuteGate)
    {
        // When both the id and the parameter type are NoParameter, the parameterless registry
        // overload is used. Execute and CanExecute then receive default!, so overrides must not
        // read the NoParameter value.
        if (Id is ICommandId<NoParameter> noParamId && typeof(TParameter) == typeof(NoParameter))
        {
            return CommandRegistry.CreateBinding(noParamId,
                () => Execute(default!),
                () => canExecuteGate() && CanExecute(default!));
        }

        // Otherwise the typed overload passes the caller's parameter through. canExecuteGate is
        // evaluated first, so CanExecute is not called while the gate returns false.
        return CommandRegistry.CreateBinding<TParameter>(Id,
            Execute,
            parameter => canExecuteGate() && CanExecute(parameter));
    }
}

/// <summary>プラグインが定義できるコマンド</summary>
public abstract class PluginCommand : PluginCommand<NoParameter>
{
    /// <summary>コマンドを実行</summary>
    public abstract void Execute();

    /// <summary>コマンドが実行できるか判定</summary>
    public virtual bool CanExecute() => true;

    /// <inheritdoc/>
    public sealed override void Execute(NoParameter parameter) => Execute();

    /// <inheritdoc/>
    public sealed override bool CanExecute(NoParameter parameter) => CanExecute();
}
