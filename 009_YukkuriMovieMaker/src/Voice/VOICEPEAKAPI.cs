/*
 * Drives an external speech executable at a file path, starting it as a child process for each
 * request. Speach, ListNarrator and ListEmotion build command-line arguments, escaping strings
 * through Quote, and pass them to ProcessAsync. ProcessAsync collects standard output line by line
 * and throws a VOICEPEAKException if anything arrives on standard error. GetVersion reads the
 * executable's file version metadata without starting it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    partial class VOICEPEAKAPI
    {
        string Path { get; }
        public VOICEPEAKAPI(string path)
        {
            this.Path = path;
        }
        public Version GetVersion()
        {
            var versionInfo = FileVersionInfo.GetVersionInfo(Path);
            // Only the leading numeric part of FileVersion is kept, so "1.2.3 beta" yields 1.2.3.
            // A lone "1" fails Version.TryParse, which needs at least two parts, and gives 0.0
            // like a non-numeric version.
            var support = VersionRegex().Match(versionInfo.FileVersion!).Value;
            return !string.IsNullOrEmpty(support) && Version.TryParse(support, out var v) ? v : new Version(0, 0);
        }
        public async Task Speach(string text, string file, string narrator, string emotion, int speed, int pitch)
        {
            string arg = ""
                + $"-s {Quote(text)} "
                + $"-o {Quote(file)} "
                + $"-n {Quote(narrator)} "
                + $"-e {Quote(emotion)} "
                + $"--speed {speed} "
                + $"--pitch {pitch}";
            await ProcessAsync(arg);
        }
        public async Task<string[]> ListNarrator()
        {
            // ProcessAsync joins output lines with "\r\n", so splitting on it recovers them. Empty
            // output, including the no-path case, yields one empty element.
            return (await ProcessAsync("--list-narrator")).Split("\r\n");
        }
        public async Task<string[]> ListEmotion(string narrator)
        {
            return (await ProcessAsync($"--list-emotion {Quote(narrator)}")).Split("\r\n");
        }
        /// <summary>
        /// Wraps a value in quotes as one argument, doubling backslashes only where they precede a
        /// quote or the closing quote. For a\"b, 'a' is copied, the backslash is counted, and the
        /// quote gets 1*2+1 = 3 backslashes, giving "a\\\"b". A trailing backslash, as in c:\dir\,
        /// is doubled before the closing quote, and null becomes "".
        /// </summary>
        static string Quote(string? value)
        {
            var builder = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    builder.Append('\\', backslashes * 2 + 1);
                else
                    builder.Append('\\', backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
        async Task<string> ProcessAsync(string args)
        {
            // With no path set, nothing is started and an empty string is returned.
            if (string.IsNullOrEmpty(Path))
            {
                return string.Empty;
            }
            string result = string.Empty;
            string error = string.Empty;
            var c = new CancellationTokenSource();
            var ct=c.Token;
            Process process = new()
            {
                StartInfo = new()
                {
                    FileName = Path,
                    Arguments = args,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    StandardErrorEncoding = Encoding.UTF8,
                },
                EnableRaisingEvents = true,
            };
            process.OutputDataReceived += (s, a) =>
            {
                if (a.Data == null)
                {
                    // The end of either stream cancels the token.
                    c.Cancel();
                    return;
                }
                // Each line gets "\r\n" appended, and the trailing one is trimmed on return.
                result += a.Data + "\r\n";
            };
            process.ErrorDataReceived += (o, e) =>
            {
                if (e.Data == null)
                {
                    c.Cancel();
                    return;
                }
                error += e.Data + "\r\n";
            };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // The exit code is not read, so success depends only on standard error staying empty.
            await process.WaitForExitAsync();
            if (string.IsNullOrEmpty(error))
            {
                return result.TrimEnd('\r','\n');
            }
            else
            {
                throw new VOICEPEAKException(string.Format(Texts.VOICEPEAKExceptionMessage, args, error));
            }
        }

        /// <summary>
        /// Matches one to four dot-separated digit groups at the start of the string.
        /// </summary>
        [GeneratedRegex("^[0-9]+(\\.[0-9]+(\\.[0-9]+(\\.[0-9]+)?)?)?")]
        private static partial Regex VersionRegex();
    }
    record VOICEPEAKOldNarratorDetails(string OldValue, string NewValue, string? Author = null, string? ContentId = null);
}
