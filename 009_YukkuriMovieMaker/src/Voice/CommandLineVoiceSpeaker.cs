/*
 * Generates a voice file by running an external command that the user has registered, with no
 * built-in engine involved. The speaker keeps the command it was created for, but each synthesis
 * looks the command up again by Id in the registered list. That list comes from
 * CommandLineSettings.Default.Commands unless a delegate is injected, so edits made after the
 * speaker was built still take effect. The process start info is built from that command, the
 * text, the output path and the parameter's extra argument. The method then awaits process exit
 * and returns null, leaving the output file to the command.
 */
using System.Diagnostics;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal partial class CommandLineVoiceSpeaker : IVoiceSpeaker
    {
        public const string APIName = "commandline";

        /// <summary>
        /// The registered command this speaker stands for (CommandLineSettings.Commands).
        /// </summary>
        public CommandLineVoiceCommand Command { get; }

        public string EngineName => Texts.CommandLine;
        public string SpeakerName => Command.Name;
        public string API => APIName;
        public string ID => Command.Id;
        public bool IsVoiceDataCachingRequired => false;
        public SupportedTextFormat Format => Command.Format;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

        /// <summary>
        /// Invoked on every CreateVoiceAsync call rather than once, so the lookup always sees the
        /// current registrations.
        /// </summary>
        private readonly Func<IEnumerable<CommandLineVoiceCommand>> registeredCommands;

        public CommandLineVoiceSpeaker(CommandLineVoiceCommand command, Func<IEnumerable<CommandLineVoiceCommand>>? registeredCommands = null)
        {
            Command = command;
            // The default lambda reads the settings each time it runs and does not capture a
            // snapshot.
            this.registeredCommands = registeredCommands ?? (static () => CommandLineSettings.Default.Commands);
        }

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return new CommandLineVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }
        public IVoiceParameter? MigrateParameter(IVoiceParameter? currentParameter)
        {
            // An existing CommandLineVoiceParameter is kept as is, while null or any other
            // parameter type is replaced by a fresh default.
            return (currentParameter is CommandLineVoiceParameter param) ? param : CreateVoiceParameter();
        }
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            // A wrong or null parameter type returns null without starting any process.
            if (parameter is not CommandLineVoiceParameter commandLineVoiceParameter)
            {
                return null;
            }
            // If the command was removed since this speaker was created, an
            // InvalidOperationException is thrown. A match supplies the stored settings rather
            // than the Command property.
            var registeredCommand = registeredCommands().FirstOrDefault(x => x.Id == Command.Id) ?? throw new InvalidOperationException(Texts.CommandLineVoiceCommandNotFoundMessage);

            ProcessStartInfo psi = CommandLineVoiceProcessStartInfoFactory.Create(
                registeredCommand,
                text ?? string.Empty,
                filePath,
                commandLineVoiceParameter.AdditionalArgument ?? string.Empty);

            // A null result from Process.Start is turned into an exception. The process object is
            // disposed once the method returns.
            using var process = Process.Start(psi) ?? throw new InvalidOperationException(Texts.CommandLineVoiceCommandPathNotSetMessage);
            // Awaiting exit means the caller gets control back only after the command has finished
            // writing filePath.
            await process.WaitForExitAsync();
            return null;
        }
    }
}
