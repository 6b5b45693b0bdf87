/*
 * Common base for plugin commands and command definitions. It exposes a name, default shortcut
 * keys and a key taken from GetId(), while CreateBinding lets each subclass supply its binding.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin;

/// <summary>プラグインが定義できるコマンドの基底</summary>
public abstract class PluginCommandBase
{
    /// <summary>
    /// The private protected constructor lets only types in this assembly derive directly, so
    /// plugins derive from the subclasses instead.
    /// </summary>
    private protected PluginCommandBase()
    {
    }

    /// <summary>コマンド名（ショートカットキー画面の表示に使用）</summary>
    public abstract string Name { get; }

    /// <summary>ショートカットキーの対象にできるか（<see cref="NoParameter"/>が引数の場合のみtrueになる）</summary>
    public virtual bool SupportsShortcutKey => GetId() is ICommandId<NoParameter>;

    /// <summary>ショートカットキーとボタンの名前空間で一意になるIdを作成</summary>
    public string CommandKey => GetId().Key;

    /// <summary>ショートカットキーの初期値</summary>
    public virtual Key DefaultKey => Key.None;

    /// <summary>ショートカットキーの初期値</summary>
    public virtual ModifierKeys DefaultModifierKeys => ModifierKeys.None;

    internal abstract ICommandId GetId();
    internal abstract CommandBinding CreateBinding(Func<bool> canExecuteGate);
}
