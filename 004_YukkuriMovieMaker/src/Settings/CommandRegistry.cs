using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <param name="Type">コマンドの種類</param>
    public readonly record struct CommandId<TParameter>(CommandType Type) : ICommandId<TParameter>
    {
        /// <summary>
        /// The key is the enum member name. TryGetBuiltInCommandType relies on this to recognise
        /// built-in keys.
        /// </summary>
        public string Key => Type.ToString();
    }

    /// <summary>
    /// Registry for built-in and plugin commands. The list keeps the order in which plugins
    /// registered, and the dictionary gives lookup by key.
    /// </summary>
    public static class CommandRegistry
    {
        /// <summary>
        /// プラグイン or メニュー追加から登録されたプラグインコマンド群
        /// </summary>
        public static IReadOnlyList<RegisteredPluginCommand> PluginCommands => pluginCommands;

        // プラグインコマンドのキー→登録
        private static readonly Dictionary<string, RegisteredPluginCommand> pluginCommandsByKey = [];
        // プラグインコマンド一覧。
        private static readonly List<RegisteredPluginCommand> pluginCommands = [];

        // プラグインが登録したコマンド1件
        public sealed class RegisteredPluginCommand
        {
            internal RegisteredPluginCommand(PluginCommandBase command, string key, string name, bool supportsShortcutKey)
            {
                Command = command;
                Key = key;
                Name = name;
                SupportsShortcutKey = supportsShortcutKey;
            }

            public PluginCommandBase Command { get; }
            public string Key { get; }
            public string Name { get; }
            public bool SupportsShortcutKey { get; }
        }

        /// <summary>
        /// <para>ICommandIdに使われているIDから実際にWPFの標準のInputBindingsでShortcutKyを受け取れるコマンドを返します。</para>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static RoutedUICommandEx GetCommand(ICommandId id) => SettingsBase<CommandSettings>.Default.GetCommand(id);

        /// <summary>
        /// <see cref="ICommandId{TParameter}"/> で指定されたコマンドを実行します。
        /// </summary>
        /// <param name="id">実行するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="target"><see cref="ExecutedRoutedEventArgs.OriginalSource"/> に使用する対象。省略時は <see cref="CommandManager"/> が現在のキーボードフォーカスから解決します。</param>
        public static void Execute(ICommandId<NoParameter> id, IInputElement target = null)
        {
            GetCommand(id).Execute(null, target);
        }

        /// <summary>
        /// <see cref="ICommandId{TParameter}"/> で指定されたコマンドを <paramref name="parameter"/> で実行します。
        /// </summary>
        /// <param name="id">実行するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="parameter">コマンドに渡すパラメータ。<see cref="ExecutedRoutedEventArgs.Parameter"/> に使用されます。</param>
        /// <param name="target"><see cref="ExecutedRoutedEventArgs.OriginalSource"/> に使用する対象。省略時は <see cref="CommandManager"/> が現在のキーボードフォーカスから解決します。</param>
        public static void Execute<TParameter>(ICommandId<TParameter> id, TParameter parameter, IInputElement target = null)
        {
            GetCommand(id).Execute(parameter, target);
        }

        /// <summary>
        /// <see cref="ICommandId{TParameter}"/> で指定されたコマンドを実行できるかを判定します。
        /// </summary>
        /// <param name="id">判定するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="target"><see cref="CanExecuteRoutedEventArgs.OriginalSource"/> に使用する対象。省略時は <see cref="CommandManager"/> が現在のキーボードフォーカスから解決します。</param>
        /// <returns>コマンドを実行できる場合は <c>true</c>。そうでなければ <c>false</c>。</returns>
        public static bool CanExecute(ICommandId<NoParameter> id, IInputElement target = null)
        {
            return GetCommand(id).CanExecute(null, target);
        }

        /// <summary>
        /// <see cref="ICommandId{TParameter}"/> で指定されたコマンドを <paramref name="parameter"/> で実行できるかを判定します。
        /// </summary>
        /// <param name="id">判定するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="parameter">判定に使用するパラメータ。<see cref="CanExecuteRoutedEventArgs.Parameter"/> に使用されます。</param>
        /// <param name="target"><see cref="CanExecuteRoutedEventArgs.OriginalSource"/> に使用する対象。省略時は <see cref="CommandManager"/> が現在のキーボードフォーカスから解決します。</param>
        /// <returns>コマンドを実行できる場合は <c>true</c>。そうでなければ <c>false</c>。</returns>
        public static bool CanExecute<TParameter>(ICommandId<TParameter> id, TParameter parameter, IInputElement target = null)
        {
            return GetCommand(id).CanExecute(parameter, target);
        }

        /// <summary>
        /// 無引数の <see cref="ICommandId{TParameter}"/> に対する <see cref="CommandBinding"/> を生成します。
        /// </summary>
        /// <param name="id">ハンドラを登録するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="executed"><see cref="CommandBinding.Executed"/> に登録する処理。</param>
        /// <param name="canExecute">
        /// <see cref="CommandBinding.CanExecute"/> に登録する処理。
        /// <c>null</c> の場合は常に実行可能として扱われます。
        /// コマンドが <see cref="NoParameter"/> 以外のパラメータ型も受け付ける場合は、パラメータが <c>null</c> のときだけ実行可能になります。
        /// </param>
        /// <returns>指定したハンドラを登録した <see cref="CommandBinding"/>。</returns>
        public static CommandBinding CreateBinding(ICommandId<NoParameter> id, Action executed, Func<bool> canExecute = null)
        {
            // A command id that also accepts a real parameter type can arrive here with a
            // parameter. Such calls are ignored, so that this no-argument handler only runs when
            // the parameter is null.
            var requiresNullParameter = AcceptsOtherParameterTypes(id);
            return new CommandBinding(GetCommand(id),
                (s, e) => { if (!requiresNullParameter || e.Parameter == null) executed(); },
                (s, e) => e.CanExecute = (!requiresNullParameter || e.Parameter == null) && (canExecute == null || canExecute()));
        }

        /// <summary>
        /// 型付きの <see cref="ICommandId{TParameter}"/> に対する <see cref="CommandBinding"/> を生成します。
        /// </summary>
        /// <param name="id">ハンドラを登録するコマンドの <see cref="ICommandId{TParameter}"/></param>
        /// <param name="executed">型付きのパラメータを受け取る <see cref="CommandBinding.Executed"/> に登録する処理。パラメータが <typeparamref name="TParameter"/> でない場合は呼び出されません。</param>
        /// <param name="canExecute">型付きのパラメータを受け取る <see cref="CommandBinding.CanExecute"/> に登録する処理。<c>null</c> の場合は常に実行可能。パラメータが <typeparamref name="TParameter"/> でない場合は実行できません。</param>
        /// <returns>指定したハンドラを登録した <see cref="CommandBinding"/>。</returns>
        public static CommandBinding CreateBinding<TParameter>(ICommandId<TParameter> id, Action<TParameter> executed, Func<TParameter, bool> canExecute = null)
            => new(GetCommand(id),
                (s, e) => { if (e.Parameter is TParameter param) executed(param); },
                (s, e) => e.CanExecute = e.Parameter is TParameter param && (canExecute == null || canExecute(param)));


        /// <summary>
        /// プラグインコマンドを <see cref="CommandRegistry"/> と <see cref="CommandSettings"/> に登録します。
        /// </summary>
        /// <param name="command">登録するプラグインコマンド</param>
        /// <returns><paramref name="command"/> のキーが未使用で登録された場合は <c>true</c>。既に登録済み、またはIDが無効な場合は <c>false</c>。</returns>
        internal static bool Register(PluginCommandBase command)
        {
            // The key and the defaults are all read before any state changes. A throwing getter
            // therefore leaves the registry untouched.
            var key = command.GetId().Key;
            var name = command.Name;
            var supportsShortcutKey = command.SupportsShortcutKey;
            var defaultKey = command.DefaultKey;
            var defaultModifierKeys = command.DefaultModifierKeys;

            // Blank keys and names are rejected, and so are duplicate keys. The first command
            // registered with a key wins.
            if (string.IsNullOrWhiteSpace(key)
                || string.IsNullOrWhiteSpace(name)
                || pluginCommandsByKey.ContainsKey(key))
                return false;

            var registration = new RegisteredPluginCommand(command, key, name, supportsShortcutKey);
            // The key is reserved before calling into the settings. The finally block removes it
            // again if the settings refuse it or throw, so the dictionary never keeps a key that
            // the settings lack.
            pluginCommandsByKey.Add(key, registration);

            var registered = false;

            try
            {
                registered = SettingsBase<CommandSettings>.Default.AddPluginCommand(key, name, supportsShortcutKey, defaultKey, defaultModifierKeys);
            }
            finally
            {
                if (!registered)
                    pluginCommandsByKey.Remove(key);
            }

            if (!registered) return false;

            // The command is added to the list only after both stores have accepted it. This keeps
            // the list and the dictionary in step.
            pluginCommands.Add(registration);
            return true;
        }

        /// <summary>
        /// <see cref="PluginCommands"/> に含まれるプラグインコマンドの <see cref="CommandBinding"/> を生成します。
        /// </summary>
        /// <param name="canExecuteGate">実行可否判定に先立つ条件。<c>null</c> の場合は常に <c>true</c> として扱われます。</param>
        /// <returns>プラグインコマンドに対応する <see cref="CommandBinding"/> の列挙。</returns>
        public static IEnumerable<CommandBinding> CreatePluginBindings(Func<bool>? canExecuteGate = null)
        {
            var gate = canExecuteGate ?? (() => true);
            // Plugins may return no binding; OfType drops those nulls. ToList takes a snapshot, so
            // registrations made later need a new call.
            return pluginCommands.Select(x => x.Command.CreateBinding(gate)).OfType<CommandBinding>().ToList();
        }

        /// <summary>
        /// ショートカット設定画面・メニューカスタマイズ画面で表示するコマンド名を返します。
        /// </summary>
        /// <param name="key">コマンドのキー</param>
        public static string GetDisplayName(string key)
        {
            // A plugin key is looked up before built-in names. For unknown keys, or a missing
            // DisplayAttribute, the key itself is returned.
            if (pluginCommandsByKey.TryGetValue(key, out var registration))
                return registration.Name;

            if (TryGetBuiltInCommandType(key, out var commandType))
            {
                var displayName = typeof(CommandType).GetField(commandType.ToString())?
                    .GetCustomAttribute<DisplayAttribute>()?.GetName();
                return displayName ?? key;
            }

            return key;
        }

        /// <summary>
        /// キーが組み込みコマンドの <see cref="CommandType"/> 名と一致する場合に、その種類を返します。
        /// </summary>
        /// <param name="key">コマンドのキー</param>
        /// <param name="commandType">コマンドの種類。一致しない場合は <see cref="CommandType.None"/>。</param>
        /// <returns>組み込みコマンドのキーである場合は <c>true</c>。</returns>
        internal static bool TryGetBuiltInCommandType(string key, out CommandType commandType)
        {
            // Enum.TryParse also accepts numeric strings, such as "3", and ignores surrounding
            // whitespace. The IsDefined and round-trip checks limit matches to the exact member
            // name.
            if (Enum.TryParse<CommandType>(key, out var parsedType)
               && Enum.IsDefined(parsedType)
               && parsedType.ToString() == key)
            {
                commandType = parsedType;
                return true;
            }

            commandType = CommandType.None;
            return false;
        }

        // NoParameter 以外のパラメータ型の ICommandId も実装しているかどうか
        private static bool AcceptsOtherParameterTypes(ICommandId id)
            => id.GetType().GetInterfaces().Any(i =>
                i.IsGenericType
                && i.GetGenericTypeDefinition() == typeof(ICommandId<>)
                && i.GetGenericArguments()[0] != typeof(NoParameter));
    }
}
