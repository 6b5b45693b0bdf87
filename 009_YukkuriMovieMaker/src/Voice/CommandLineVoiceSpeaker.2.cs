using System.Diagnostics;
using System.Text.RegularExpressions;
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
            // Line breaks become the two-character texts \r and \n, keeping the text on one line;
            // a null text stays null through the chain and fills its slot with nothing.
            var _text = text?.Replace("\r", "\\r")?.Replace("\n", "\\n");
            var psi = new ProcessStartInfo(prm.Path)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
            };
            // The template is split into its arguments first (quotes keep spaces inside one and are
            // dropped), then $text and $file are filled in each in a single pass. Text and path go
            // in as list entries, so spaces or a "$file" in the text can neither add arguments nor
            // be swapped for the output path.
            foreach (Match arg in Regex.Matches(prm.Args, "(?:\"[^\"]*\"|[^\\s\"])+"))
                psi.ArgumentList.Add(Regex.Replace(arg.Value.Replace("\"", ""), "\\$(?:text|file)", m => m.Value == "$text" ? _text ?? "" : filePath));
            // Process.Start returns null only when no new process is started, which cannot happen
            // with UseShellExecute false, hence the null-forgiving operator.
            using var p = Process.Start(psi)!;
            await p.WaitForExitAsync();
            // The program is expected to write the audio file itself; no pronunciation data comes
            // back.
            return null;
        }
    }
}
