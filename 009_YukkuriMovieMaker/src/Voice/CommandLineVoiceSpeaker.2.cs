using System.Diagnostics;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// アプリに実装するプラグイン用
    /// </summary>
    partial class CommandLineVoiceSpeaker : IVoiceSpeaker
    {
        public CommandLineVoiceSpeaker(string name, string id, SupportedTextFormat format)
        {
            SpeakerName = name;
            ID = id;
            Format = format;
        }

        public string SpeakerName { get; }
        public string ID { get; }
        public SupportedTextFormat Format { get; }

        public string EngineName => Texts.CommandLine;

        public string API => "commandline";

        public bool IsVoiceDataCachingRequired { get; } = false;
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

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

        public IVoiceParameter? MigrateParameter(IVoiceParameter currentParameter)
        {
            return currentParameter switch
            {
                CommandLineVoiceParameter => currentParameter,
                _ => CreateVoiceParameter(),
            };
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not CommandLineVoiceParameter prm)
                return null;
            // Backslash is escaped first so the backslashes added for quotes and line breaks are
            // not doubled again; a null text stays null through the chain.
            var _text = text?.Replace("\\", "\\\\")?.Replace("\"", "\\\"")?.Replace("\r", "\\r")?.Replace("\n", "\\n");
            // $text is replaced before $file, so a literal "$file" inside the subtitle text is
            // also swapped for the output path.
            var args = prm.Args.Replace("$text", _text).Replace("$file", filePath);
            // Process.Start returns null only when no new process is started, which cannot happen
            // with UseShellExecute false, hence the null-forgiving operator.
            using var p = Process.Start(new ProcessStartInfo(prm.Path, args)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
            })!;
            await p.WaitForExitAsync();
            // The program is expected to write the audio file itself; no pronunciation data comes
            // back.
            return null;
        }
    }
}
