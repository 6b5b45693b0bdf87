/*
 * Drives the command-line voice settings page: it copies the stored command list, and its add and
 * delete actions change both the stored settings list and this copy, so the bound list and
 * settings stay in step. CurrentCommand holds the selection, and deletion is enabled only while
 * something is selected.
 */
using System.Collections.Immutable;
using System.Windows.Forms;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    internal class CommandLineSettingsViewModel : Bindable
    {
        /// <summary>
        /// Format choices paired with localized labels, listed in the same order as the legacy
        /// speaker table.
        /// </summary>
        public static IReadOnlyList<FormatItem> Formats { get; } =
        [
            new(SupportedTextFormat.Text, Texts.CommandLineFormatText),
            new(SupportedTextFormat.English, Texts.CommandLineFormatEnglish),
            new(SupportedTextFormat.Yukkuri, Texts.CommandLineFormatYukkuri),
            new(SupportedTextFormat.YukkuriLite, Texts.CommandLineFormatYukkuriLite),
        ];

        private ImmutableList<CommandLineVoiceCommand> commands = [];
        private CommandLineVoiceCommand? currentCommand;
        private ActionCommand addCommand;
        private ActionCommand deleteCommand;

        public CommandLineSettingsViewModel()
        {
            Commands = CommandLineSettings.Default.Commands;
            // CurrentCommand is set before DeleteCommand exists, which is why its setter uses a
            // null-conditional call.
            CurrentCommand = Commands.FirstOrDefault();
            // Adding is always enabled; the new command is appended to both lists and selected.
            AddCommand = new(_ => true, _ =>
            {
                var command = new CommandLineVoiceCommand { Name = Texts.CommandLineSettingsNewCommandName };
                CommandLineSettings.Default.Commands = CommandLineSettings.Default.Commands.Add(command);
                Commands = Commands.Add(command);
                CurrentCommand = command;
            });
            DeleteCommand = new(_ => CurrentCommand is not null, _ =>
            {
                if (CurrentCommand is not { } command)
                    return;

                // The position is read before removal so that a neighbour can be selected
                // afterwards.
                int index = Commands.IndexOf(command);
                CommandLineSettings.Default.Commands = CommandLineSettings.Default.Commands.Remove(command);
                Commands = Commands.Remove(command);
                // Selects the item just before the deleted one, or the first item: deleting index
                // 2 of 4 selects index 1, and deleting index 0 selects the old second item, now at
                // index 0.
                CurrentCommand = Commands.Count == 0
                    ? null
                    : Commands[Math.Clamp(index - 1, 0, Commands.Count - 1)];
            });
        }


        public ImmutableList<CommandLineVoiceCommand> Commands
        {
            get => commands;
            private set => Set(ref commands, value);
        }

        public CommandLineVoiceCommand? CurrentCommand
        {
            get => currentCommand;
            set
            {
                Set(ref currentCommand, value);
                // Re-evaluates whether Delete can run each time the selection changes, including
                // when it becomes null.
                DeleteCommand?.RaiseCanExecuteChanged();
            }
        }

        public ActionCommand AddCommand
        {
            get => addCommand;
            private set => Set(ref addCommand, value);
        }

        public ActionCommand DeleteCommand
        {
            get => deleteCommand;
            private set => Set(ref deleteCommand, value);
        }

        public record FormatItem(SupportedTextFormat Format, string Name);
    }
}
