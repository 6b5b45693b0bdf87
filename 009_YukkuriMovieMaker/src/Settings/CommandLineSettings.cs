/*
 * Stores the user's list of command-line voice commands and moves characters from an older
 * per-character setup onto those shared commands. Migration walks the characters and picks only
 * those on the "commandline" API with a known legacy speaker argument and a non-blank path. For
 * each, it finds or creates a command with the same format, path and arguments. It then points the
 * character's voice at that command and clears the character's own path and arguments. The
 * IsLegacyCharacterParameterMigrated flag is stored here but never read by this code.
 */
using System.Collections.Immutable;
using System.IO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    internal class CommandLineSettings : SettingsBase<CommandLineSettings>
    {
        /// <summary>
        /// Maps each legacy speaker argument to the text format that its migrated command gets.
        /// </summary>
        public static readonly IReadOnlyList<(string Speaker, SupportedTextFormat Format)> LegacySpeakers =
        [
            ("ja", SupportedTextFormat.Text),
            ("en", SupportedTextFormat.English),
            ("yukkuri", SupportedTextFormat.Yukkuri),
            ("yukkuri_lite", SupportedTextFormat.YukkuriLite),
        ];

        private bool isLegacyCharacterParameterMigrated;

        public override SettingsCategory Category =>
            SettingsCategory.Plugins;

        public override string Name
            => Texts.CommandLineVoicePluginName;

        public override bool HasSettingView =>
            true;

        public override object SettingView =>
            new CommandLineSettingsView
            {
                DataContext = new CommandLineSettingsViewModel()
            };

        public ImmutableList<CommandLineVoiceCommand> Commands
        {
            get => commands;
            set => Set(ref commands, value);
        }

        public bool IsLegacyCharacterParameterMigrated
        {
            get => isLegacyCharacterParameterMigrated;
            set => Set(ref isLegacyCharacterParameterMigrated, value);
        }

        private ImmutableList<CommandLineVoiceCommand> commands = [];

        public override void Initialize()
        {
        }

        public void MigrateLegacyCharacterParameters(IEnumerable<Character> characters)
        {
            foreach (var character in characters)
            {
                // When no legacy entry matches, FirstOrDefault returns a default tuple whose
                // Speaker is null, so the not-null pattern skips characters with an unknown
                // argument.
                if (character.Voice?.API != "commandline" ||
                    character.VoiceParameter is not CommandLineVoiceParameter parameter ||
                    LegacySpeakers.FirstOrDefault(x => x.Speaker == character.Voice.Arg) is not { Speaker: not null } legacy ||
                    string.IsNullOrWhiteSpace(parameter.Path))
                    continue;

                // Empty arguments become the explicit text-then-file pair, so a character with no
                // arguments matches a command stored with "$text" "$file".
                string args = string.IsNullOrEmpty(parameter.Args) ? "\"$text\" \"$file\"" : parameter.Args;
                CommandLineVoiceCommand? matchingCommand = Commands.FirstOrDefault(x =>
                    x.Format == legacy.Format &&
                    x.Path == parameter.Path &&
                    x.Args == args);

                if (matchingCommand is null)
                {
                    // The legacy speaker key becomes the Id unless another command already uses
                    // it; in that case a dashless GUID is used instead.
                    matchingCommand = new CommandLineVoiceCommand
                    {
                        Id = Commands.Any(x => x.Id == legacy.Speaker) ? Guid.NewGuid().ToString("N") : legacy.Speaker,
                        Name = CreateUniqueName(Path.GetFileName(parameter.Path)),
                        Format = legacy.Format,
                        Path = parameter.Path,
                        Args = args,
                    };
                    Commands = Commands.Add(matchingCommand);
                }

                character.Voice = new VoiceDescription(new CommandLineVoiceSpeaker(matchingCommand));
                // With the path cleared, a later migration run skips this character at the
                // blank-path check.
                parameter.Path = null;
                parameter.Args = null;
            }
        }

        /// <summary>
        /// Appends a counter starting at 2 until no command has the name: if "say.exe" and "say.exe
        /// (2)" exist, this returns "say.exe (3)".
        /// </summary>
        private string CreateUniqueName(string name)
        {
            string candidate = name;
            int index = 2;
            while (Commands.Any(x => x.Name == candidate))
            {
                candidate = $"{name} ({index})";
                index++;
            }

            return candidate;
        }
    }
}
