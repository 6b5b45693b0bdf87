/*
 * Keeps the user's keyboard configuration and turns it into one routed command per built-in
 * command type, plus separately registered plug-in commands keyed by string. Initialize merges the
 * default gestures into the saved list, gives every visible command type at least one entry,
 * builds the commands and then subscribes to changes. From then on, collection edits rebuild every
 * command's gestures, and item edits rebuild one command's gestures or menu text. Until Initialize
 * runs, built-in lookups return null.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class CommandSettings : SettingsBase<CommandSettings>
    {
        /// <summary>
        /// A command type may have several entries, one per gesture.
        /// </summary>
        private ObservableCollection<KeyConfig> keyConfigs = [];
        /// <summary>
        /// Filled once by CreateCommands, because Dictionary.Add throws on a repeat. Initialize
        /// must therefore run only once per instance.
        /// </summary>
        private Dictionary<CommandType, RoutedUICommandEx> commands = [];
        /// <summary>
        /// Each access yields fresh KeyConfig instances. Repeated command types give one command
        /// several default gestures, as Undo has with Ctrl+Z and BrowserBack.
        /// </summary>
        private static IEnumerable<KeyConfig> DefaultKeyConfig =>
        [
            new(CommandType.Cut, ModifierKeys.Control, Key.X, Key.T),
            new(CommandType.Copy, ModifierKeys.Control, Key.C, Key.C),
            new(CommandType.Paste, ModifierKeys.Control, Key.V, Key.P),
            new(CommandType.Delete, ModifierKeys.None, Key.Delete, Key.D),
            new(CommandType.DeleteAndMoveAll, ModifierKeys.Shift, Key.Delete, Key.None),
            new(CommandType.DeleteAndMoveLayer, ModifierKeys.Control|ModifierKeys.Shift, Key.Delete, Key.None),
            new(CommandType.SelectAll, ModifierKeys.Control, Key.A, Key.A),
            new(CommandType.SelectLeftItems, ModifierKeys.Control|ModifierKeys.Shift, Key.Left, Key.L),
            new(CommandType.SelectRightItems, ModifierKeys.Control|ModifierKeys.Shift, Key.Right, Key.R),
            new(CommandType.SelectUpItem, ModifierKeys.Shift|ModifierKeys.Alt|ModifierKeys.Control, Key.Up, Key.None),
            new(CommandType.SelectDownItem, ModifierKeys.Shift|ModifierKeys.Alt|ModifierKeys.Control, Key.Down, Key.None),
            new(CommandType.SelectLeftItem, ModifierKeys.Shift|ModifierKeys.Alt|ModifierKeys.Control, Key.Left, Key.None),
            new(CommandType.SelectRightItem, ModifierKeys.Shift|ModifierKeys.Alt|ModifierKeys.Control, Key.Right, Key.None),
            new(CommandType.Group, ModifierKeys.Control, Key.G, Key.G),
            new(CommandType.Ungroup, ModifierKeys.Control|ModifierKeys.Shift, Key.G, Key.G),
            new(CommandType.EnableWaveform, ModifierKeys.Control, Key.W, Key.W),
            new(CommandType.DisableWaveform, ModifierKeys.Control|ModifierKeys.Shift, Key.W, Key.W),
            new(CommandType.SplitCurrentPosition, ModifierKeys.Control, Key.B, Key.B),
            new(CommandType.Undo, ModifierKeys.Control, Key.Z, Key.U),
            new(CommandType.Redo, ModifierKeys.Control|ModifierKeys.Shift, Key.Z, Key.R),
            new(CommandType.Redo, ModifierKeys.Control, Key.Y, Key.None),
            new(CommandType.Undo, ModifierKeys.None, Key.BrowserBack, Key.None),
            new(CommandType.Redo, ModifierKeys.None, Key.BrowserForward, Key.None),
            new(CommandType.SaveProject, ModifierKeys.Control, Key.S, Key.S),
            new(CommandType.SaveProjectAs, ModifierKeys.Control|ModifierKeys.Shift, Key.S, Key.None),
            new(CommandType.ReloadPlayer, ModifierKeys.None, Key.F5, Key.None),
            new(CommandType.PlayPause, ModifierKeys.None, Key.Space, Key.None),
            new(CommandType.PlayPause, ModifierKeys.None, Key.MediaPlayPause, Key.None),
            new(CommandType.Stop, ModifierKeys.None, Key.MediaStop, Key.None),
            new(CommandType.SeekToNextFrame, ModifierKeys.None, Key.Right, Key.None),
            new(CommandType.SeekToPreviousFrame, ModifierKeys.None, Key.Left, Key.None),
            new(CommandType.MoveToHigherLayer, ModifierKeys.None, Key.Up, Key.None),
            new(CommandType.MoveToLowerLayer, ModifierKeys.None, Key.Down, Key.None),
            new(CommandType.SeekToStart, ModifierKeys.None, Key.Home, Key.None),
            new(CommandType.SeekToEnd, ModifierKeys.None, Key.End, Key.None),
            new(CommandType.SeekToStart, ModifierKeys.None, Key.MediaNextTrack, Key.None),
            new(CommandType.SeekToEnd, ModifierKeys.None, Key.MediaPreviousTrack, Key.None),
            new(CommandType.SeekToNextEditPoint, ModifierKeys.Control, Key.Right, Key.None),
            new(CommandType.SeekToPrevEditPoint, ModifierKeys.Control, Key.Left, Key.None),
            new(CommandType.PlaybackRateDown, ModifierKeys.Control, Key.OemComma, Key.None),
            new(CommandType.PlaybackRateUp, ModifierKeys.Control, Key.OemPeriod, Key.None),
            new(CommandType.ChangeCharacter, ModifierKeys.Control, Key.D, Key.None),
            new(CommandType.ChangeNextCharacter, ModifierKeys.Control, Key.Down, Key.None),
            new(CommandType.ChangePreviousCharacter, ModifierKeys.Control, Key.Up, Key.None),
            new(CommandType.ChangePreviousCharacter, ModifierKeys.Control|ModifierKeys.Shift, Key.D, Key.None),
            new(CommandType.ChangeVoiceMode, ModifierKeys.Control, Key.M, Key.None),
            new(CommandType.CreateNewWindow, ModifierKeys.Control, Key.N, Key.None),
            new(CommandType.CloseWindow, ModifierKeys.Control, Key.F4, Key.None),
            new(CommandType.Exit, ModifierKeys.Alt, Key.F4, Key.X),
            new(CommandType.AddVoiceItem, ModifierKeys.None, Key.None, Key.Y),
            new(CommandType.AddTextItem, ModifierKeys.None, Key.None, Key.J),
            new(CommandType.AddVideoItem, ModifierKeys.None, Key.None, Key.V),
            new(CommandType.AddAudioItem, ModifierKeys.None, Key.None, Key.A),
            new(CommandType.AddImageItem, ModifierKeys.None, Key.None, Key.I),
            new(CommandType.AddShapeItem, ModifierKeys.None, Key.None, Key.S),
            new(CommandType.AddTachieItem, ModifierKeys.None, Key.None, Key.T),
            new(CommandType.AddFaceItem, ModifierKeys.None, Key.None, Key.F),
            new(CommandType.CreateProject, ModifierKeys.None, Key.None, Key.N),
            new(CommandType.OpenProject, ModifierKeys.None, Key.None, Key.O),
            new(CommandType.OutputExo, ModifierKeys.None, Key.None, Key.E),
            new(CommandType.OutputVideo, ModifierKeys.None, Key.None, Key.V),
            new(CommandType.FocusToDefaultPropertyEditor, ModifierKeys.Control, Key.Tab, Key.None),
            new(CommandType.OpenTemplateMenu, ModifierKeys.Control, Key.T, Key.None),
            new(CommandType.OpenSearchWindow, ModifierKeys.Control, Key.F, Key.None),
            new(CommandType.OpenReplaceWindow, ModifierKeys.Control, Key.H, Key.None),
            new(CommandType.SplitCurrentPositionItems, ModifierKeys.Control|ModifierKeys.Shift, Key.B, Key.None),
            new(CommandType.CopyCurrentPositionItems, ModifierKeys.Control|ModifierKeys.Shift, Key.C, Key.None),
            new(CommandType.CutCurrentPositionItems, ModifierKeys.Control|ModifierKeys.Shift, Key.X, Key.None),
            new(CommandType.SelectCurrentPositionItems, ModifierKeys.Control|ModifierKeys.Shift, Key.A, Key.None),
        ];

        public ObservableCollection<KeyConfig> KeyConfigs
        {
            get => keyConfigs;
            set => Set(ref keyConfigs, value);
        }

        public override void Initialize()
        {
            KeyConfigs ??= [];

            // Only command types with no saved entry at all get defaults. A user who kept any Undo
            // entry gets neither Undo default back.
            var als = keyConfigs.Select(x => x.CommandType);
            var diff = DefaultKeyConfig.Select(x => x.CommandType).Except(als).ToList();

            foreach (var config in DefaultKeyConfig)
            {
                // A default is also skipped when its key and modifier pair is already taken. If
                // Ctrl+S was reassigned and SaveProject has no entry, SaveProject does not get
                // Ctrl+S.
                if (diff.Contains(config.CommandType) && !KeyConfigs.Where(x => x.Key == config.Key && x.ModifierKeys == config.ModifierKeys).Any())
                {
                    KeyConfigs.Add(config);
                }
            }

            // The zero value is excluded, as are command types whose Display attribute sets
            // AutoGenerateField to false. Every other type without an entry gets a blank one with
            // no gesture and no access key.
            foreach (var commandType in Enum.GetValues<CommandType>().Where(x => x != 0))
            {
                if (typeof(CommandType).GetField(commandType.ToString())?.GetCustomAttributes(typeof(DisplayAttribute), true).FirstOrDefault() is DisplayAttribute d && d.GetAutoGenerateField() == false) continue;
                if (!KeyConfigs.Any(x => x.CommandType == commandType))
                {
                    KeyConfigs.Add(new(commandType, ModifierKeys.None, Key.None, Key.None));
                }
            }

            // Commands are built from the merged list, and handlers are attached only afterwards,
            // so the additions above trigger no rebuilds.
            CreateCommands();
            KeyConfigs.CollectionChanged += KeyConfigs_CollectionChanged;
            foreach (var config in KeyConfigs)
            {
                // Removing before adding keeps each config subscribed exactly once.
                config.PropertyChanged -= Config_PropertyChanged;
                config.PropertyChanged += Config_PropertyChanged;
            }
        }

        private void KeyConfigs_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.OfType<KeyConfig>())
                {
                    item.PropertyChanged -= Config_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<KeyConfig>())
                {
                    item.PropertyChanged += Config_PropertyChanged;
                }
            }
            // An add or remove can change the gestures of any command, so every command's gestures
            // are rebuilt instead of only the affected one. Menu text is not touched here.
            foreach (var commandType in Enum.GetValues<CommandType>())
            {
                var command = GetCommand(commandType);
                if (command != null) UpdateKeyBind(commandType, command);
            }
            // A gesture added or removed elsewhere can change whether any entry conflicts, so all
            // warnings are re-raised.
            foreach (var item in KeyConfigs)
            {
                item.RaiseWarningMessageChanged();
            }
        }

        private void Config_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Warning notifications carry no gesture or text change. Ignoring them also stops the
            // warning refresh below from feeding back into this handler.
            if(e.PropertyName == nameof(KeyConfig.WarningMessage))
            {
                return;
            }
            if (sender is not KeyConfig config) throw new ArgumentException($"sender is not KeyConfig: {sender}");
            var commandType = config.CommandType;
            var command = GetCommand(commandType);
            if (command != null)
            {
                // An access key affects only the menu text. Any other property rebuilds the
                // gesture list.
                if (e.PropertyName == nameof(KeyConfig.AccessKey))
                {
                    UpdateText(commandType, command);
                }
                else
                {
                    UpdateKeyBind(commandType, command);
                }
            }
            // Only key or modifier edits can create or clear a conflict between entries.
            if (e.PropertyName is nameof(KeyConfig.ModifierKeys) or nameof(KeyConfig.Key))
            {
                foreach (var item in KeyConfigs)
                {
                    item.RaiseWarningMessageChanged();
                }
            }

            // The command object itself never changes, so one indexer notification could leave
            // bindings holding the same reference. Briefly exposing an empty dictionary makes
            // bindings read null and then the real command, which forces them to refresh.
            var previous = commands;
            commands = [];
            OnPropertyChanged("Item[]");
            commands = previous;
            OnPropertyChanged("Item[]");
        }

        private void CreateCommands()
        {
            // Commands are made for every enum value, including the zero value and hidden types,
            // so lookups by any defined type succeed.
            foreach (var commandType in Enum.GetValues<CommandType>())
            {
                var command = CreateCommand(commandType);
                UpdateText(commandType, command);
                UpdateKeyBind(commandType, command);
                commands.Add(commandType, command);
            }
        }

        private RoutedUICommandEx CreateCommand(CommandType commandType)
        {
            var display = typeof(CommandType).GetField(commandType.ToString())?.GetCustomAttribute<DisplayAttribute>();
            // Both name and text come from the Display name, falling back to the enum name.
            return new(display?.GetName() ?? commandType.ToString(), display?.GetName() ?? commandType.ToString(), GetType());
        }

        private void UpdateText(CommandType commandType, RoutedUICommandEx command)
        {
            var display = typeof(CommandType).GetField(commandType.ToString())?.GetCustomAttribute<DisplayAttribute>();
            // Text appends a mnemonic from the first entry whose access key is a letter. An access
            // key of T gives "Name(_T)". With no letter key nothing is added, and a missing
            // Display attribute concatenates as empty.
            command.Text = display?.GetName() + KeyConfigs.Where(x => x.CommandType == commandType).Where(x => x.AccessKey is >= Key.A and <= Key.Z).Select(x => $"(_{x.AccessKey})").DefaultIfEmpty("").First();
            // Only the first entry with a key appears, with modifiers always in the order Ctrl,
            // Alt, Shift. For example, Control|Shift with Z gives " (Ctrl+Shift+Z)".
            command.TextWithShortcut = display?.GetName() + KeyConfigs.Where(x => x.CommandType == commandType).Where(x => x.Key != Key.None).Select(x => $" ({(x.ModifierKeys.HasFlag(ModifierKeys.Control) ? "Ctrl+" : "")}{(x.ModifierKeys.HasFlag(ModifierKeys.Alt) ? "Alt+" : "")}{(x.ModifierKeys.HasFlag(ModifierKeys.Shift) ? "Shift+" : "")}{x.Key})").DefaultIfEmpty("").First();
        }

        private void UpdateKeyBind(CommandType commandType, RoutedUICommand command)
        {
            // Clearing first makes this a full rebuild, so removed entries lose their gesture.
            command.InputGestures.Clear();
            foreach (var config in KeyConfigs.Where(c => c.CommandType == commandType))
            {
                try
                {
                    // A config whose gesture cannot be constructed is dropped silently, so one bad
                    // entry does not block the command's other gestures.
                    command.InputGestures.Add(new KeyGestureEx(config.Key, config.ModifierKeys));
                }
                catch (Exception)
                {
                }
            }
        }

        public RoutedUICommandEx? GetCommand(CommandType commandType)
        {
            // Null before Initialize has built the table.
            return commands.TryGetValue(commandType, out var value) ? value : null;
        }

        /// <summary>
        /// Indexer target of the "Item[]" notifications raised after config edits.
        /// </summary>
        public RoutedUICommandEx? this[CommandType commandType] => GetCommand(commandType);

        /// <summary>
        /// Plug-in commands get a default gesture only. They have no KeyConfig entries, so they
        /// take no part in conflict warnings or rebuilds.
        /// </summary>
        private readonly Dictionary<string, RoutedUICommandEx> pluginCommands = [];

        /// <summary>
        /// The command of a built-in id (its key is a CommandType name) or of a plug-in command
        /// registered through <see cref="CommandRegistry"/>.
        /// </summary>
        public RoutedUICommandEx GetCommand(ICommandId id)
        {
            // Built-in commands are checked first. An unknown key throws instead of returning
            // null.
            if (CommandRegistry.TryGetBuiltInCommandType(id.Key, out var commandType) && GetCommand(commandType) is { } command)
                return command;
            return pluginCommands.TryGetValue(id.Key, out var pluginCommand) ? pluginCommand : throw new KeyNotFoundException(id.Key);
        }

        /// <summary>
        /// Adds a plug-in command under its key, with its default gesture when it takes a shortcut;
        /// false when the key is taken.
        /// </summary>
        public bool AddPluginCommand(string key, string name, bool supportsShortcutKey, Key defaultKey, ModifierKeys defaultModifierKeys)
        {
            // Keys that name a built-in command type are refused, so a plug-in can never shadow a
            // built-in command.
            if (pluginCommands.ContainsKey(key) || CommandRegistry.TryGetBuiltInCommandType(key, out _))
                return false;
            var command = new RoutedUICommandEx(name, key, GetType());
            // The default gesture is attached only when shortcuts are supported and a real key is
            // given.
            if (supportsShortcutKey && defaultKey != Key.None)
                command.InputGestures.Add(new KeyGestureEx(defaultKey, defaultModifierKeys));
            pluginCommands.Add(key, command);
            return true;
        }


        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => Texts.CommandSettingsName;

        /// <summary>
        /// Hidden from the settings list. SettingView throws, so callers must check HasSettingView
        /// first.
        /// </summary>
        public override bool HasSettingView => false;

        public override object SettingView => throw new NotSupportedException();
    }
}
