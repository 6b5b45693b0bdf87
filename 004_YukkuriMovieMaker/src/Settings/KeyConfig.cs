using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// One shortcut of <see cref="CommandSettings"/>: a command, its key with modifiers, and the
    /// access key shown in menus.
    /// </summary>
    public class KeyConfig : Bindable
    {
        CommandType commandType;
        ModifierKeys modifierKeys;
        Key key;
        Key accessKey;

        public CommandType CommandType { get => commandType; set => Set(ref commandType, value); }
        public ModifierKeys ModifierKeys { get => modifierKeys; set => Set(ref modifierKeys, value); }
        public Key Key { get => key; set => Set(ref key, value); }
        public Key AccessKey { get => accessKey; set => Set(ref accessKey, value); }

        /// <summary>Names the other commands bound to the same key and modifiers; empty when there is no clash.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public string WarningMessage
        {
            get
            {
                if (Key == Key.None) return string.Empty;
                var others = SettingsBase<CommandSettings>.Default.KeyConfigs
                    .Where(x => !ReferenceEquals(x, this) && x.CommandType != CommandType && x.Key == Key && x.ModifierKeys == ModifierKeys)
                    .Select(x => x.CommandType.ToString())
                    .ToList();
                return others.Count == 0 ? string.Empty : string.Join(", ", others);
            }
        }

        public KeyConfig()
        {
        }

        public KeyConfig(CommandType commandType, ModifierKeys modifierKeys, Key key, Key accessKey)
        {
            this.commandType = commandType;
            this.modifierKeys = modifierKeys;
            this.key = key;
            this.accessKey = accessKey;
        }

        public void RaiseWarningMessageChanged() => OnPropertyChanged(nameof(WarningMessage));

        /// <summary>Whether the search word occurs in the command's name or key.</summary>
        public bool IsMatch(string? searchWord)
        {
            if (string.IsNullOrWhiteSpace(searchWord)) return true;
            var display = typeof(CommandType).GetField(CommandType.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false).OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.GetName();
            return (display ?? CommandType.ToString()).Contains(searchWord, StringComparison.OrdinalIgnoreCase)
                || Key.ToString().Contains(searchWord, StringComparison.OrdinalIgnoreCase);
        }
    }
}
