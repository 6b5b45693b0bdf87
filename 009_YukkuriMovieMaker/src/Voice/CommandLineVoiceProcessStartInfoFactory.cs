/*
 * Builds the ProcessStartInfo that runs a configured voice command, filling a text, an output file
 * path and an optional extra argument into the command's argument template. Create takes one of
 * two routes. A .bat or .cmd script is launched through cmd.exe with cmd-style escaping, and
 * anything else is started directly with escaping for the usual Windows argument parser. Both
 * routes go through ReplacePlaceholders. At each $text, $file or $param it works out the
 * template's quote state, throws InvalidOperationException for ambiguous layouts, and wraps values
 * in quotes where the template leaves them bare.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Voice
{
    internal static partial class CommandLineVoiceProcessStartInfoFactory
    {
        private const string TextPlaceholder = "$text";
        private const string FilePlaceholder = "$file";

        public static ProcessStartInfo Create(CommandLineVoiceCommand command, string text, string filePath, string additionalArgument = "")
        {
            var path = command.Path;
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new InvalidOperationException(Resources.Localization.Texts.CommandLineVoiceCommandPathNotSetMessage);
            }

            if (IsBatchFile(path))
            {
                // For scripts the file path only gets percent escaping; the text and extra
                // argument also have quotes doubled and newlines turned into literal \r and \n.
                var args = ReplacePlaceholders(command.Args, EscapeBatchFileArgument(text), EscapeBatchFilePercent(filePath), EscapeBatchFileArgument(additionalArgument), isBatchFile: true);
                return new ProcessStartInfo(GetCmdPath(), BuildBatchFileCommandLine(path, args))
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                };
            }

            // The file path is passed as is here; quoting and trailing-backslash doubling are
            // added per placeholder inside ReplacePlaceholders.
            var executableArgs = ReplacePlaceholders(command.Args, EscapeExecutableArgument(text), filePath, EscapeExecutableArgument(additionalArgument));
            return new ProcessStartInfo(path, executableArgs)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
            };
        }

        public static bool IsBatchFile(string path)
        {
            // Windows ignores trailing spaces and dots in file names, so "run.bat. " still counts
            // as a batch file.
            var extension = Path.GetExtension(path.TrimEnd(' ', '.'));
            return extension.Equals(".bat", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".cmd", StringComparison.OrdinalIgnoreCase);
        }

        public static string BuildBatchFileCommandLine(string batchFilePath, string args)
        {
            // /d skips AutoRun commands, /e:on enables command extensions and /v:off turns off
            // delayed expansion so '!' stays literal. The extra outer quote pair is the one cmd /c
            // strips, which leaves the quoted script path and its arguments intact.
            return $"/d /e:on /v:off /c \"\"{EscapeBatchFilePercent(batchFilePath)}\" {args}\"";
        }

        private static string GetCmdPath()
        {
            // An absolute path under the system directory, so cmd.exe is not looked up through the
            // search path.
            return Path.Combine(Environment.SystemDirectory, "cmd.exe");
        }

        public static string ReplacePlaceholders(string template, string escapedText, string escapedFilePath, string escapedAdditionalArgument = "", bool isBatchFile = false)
        {
            // Only direct executables reject a template with two adjacent quotes inside a quoted
            // region.
            if (!isBatchFile && HasDoubleQuoteInsideQuotes(template))
            {
                throw new InvalidOperationException(Resources.Localization.Texts.CommandLineVoiceInvalidArgsTemplateMessage);
            }

            return PlaceholderRegex().Replace(template, match =>
            {
                // The regex matches only $text, $file and $param, so the default arm handles
                // $param.
                var replacement = match.Value switch
                {
                    TextPlaceholder => escapedText,
                    FilePlaceholder => escapedFilePath,
                    _ => escapedAdditionalArgument,
                };
                // The context is invalid when a backslash (executables) or a caret (scripts) sits
                // directly before the placeholder, since it would escape the inserted text.
                var (insideQuotes, hasInvalidPlaceholderContext) = GetQuoteState(template, match.Index, isBatchFile);
                if (hasInvalidPlaceholderContext)
                {
                    throw new InvalidOperationException(Resources.Localization.Texts.CommandLineVoiceInvalidArgsTemplateMessage);
                }

                var placeholderEnd = match.Index + match.Length;
                var nextIndex = placeholderEnd;
                // Backslashes right after the placeholder are skipped so the checks below see the
                // next real character.
                while (!isBatchFile && nextIndex < template.Length && template[nextIndex] == '\\')
                {
                    nextIndex++;
                }

                // Placeholders that touch, as in "$text$file" or "$text\$file", are rejected
                // because the boundary between the two values would be ambiguous.
                if (nextIndex < template.Length &&
                    PlaceholderRegex().Match(template, nextIndex) is { Success: true } nextPlaceholder &&
                    nextPlaceholder.Index == nextIndex)
                {
                    throw new InvalidOperationException(Resources.Localization.Texts.CommandLineVoiceInvalidArgsTemplateMessage);
                }

                if (!insideQuotes)
                {
                    // An unquoted placeholder is about to be wrapped in quotes, so a quote right
                    // next to it would merge with the added one.
                    var hasStartQuoteBeforePlaceholder = match.Index > 0 && template[match.Index - 1] == '"';
                    var hasEndQuoteAfterPlaceholder = placeholderEnd < template.Length && template[placeholderEnd] == '"';
                    if (hasStartQuoteBeforePlaceholder || hasEndQuoteAfterPlaceholder)
                    {
                        throw new InvalidOperationException(Resources.Localization.Texts.CommandLineVoiceInvalidArgsTemplateMessage);
                    }
                }

                // Example: the value C:\dir\ left unquoted becomes "C:\dir\\", which the parser
                // reads back as C:\dir\ instead of treating \" as a literal quote.
                var shouldDoubleTrailingBackslashes = !isBatchFile &&
                    (!insideQuotes || (nextIndex < template.Length && template[nextIndex] == '"'));
                if (shouldDoubleTrailingBackslashes)
                {
                    replacement = DoubleTrailingBackslashes(replacement);
                }

                return insideQuotes ? replacement : "\"" + replacement + "\"";
            });
        }

        private static string DoubleTrailingBackslashes(string value)
        {
            // Counts the run of backslashes at the end; "a\\" has two, so two more are appended.
            var trailCount = value.Length - value.TrimEnd('\\').Length;
            return trailCount == 0 ? value : value + new string('\\', trailCount);
        }

        private static bool HasDoubleQuoteInsideQuotes(string template)
        {
            var inQuotes = false;
            var backslashes = 0;
            for (var i = 0; i < template.Length; i++)
            {
                var c = template[i];
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // A quote preceded by an even number of backslashes is a real delimiter, not an
                // escaped character.
                if (c == '"' && backslashes % 2 == 0)
                {
                    if (inQuotes && i + 1 < template.Length && template[i + 1] == '"')
                    {
                        return true;
                    }

                    inQuotes = !inQuotes;
                }
                backslashes = 0;
            }
            return false;
        }

        private static (bool InsideQuotes, bool HasInvalidPlaceholderContext) GetQuoteState(string template, int index, bool isBatchFile)
        {
            var inQuotes = false;
            var backslashes = 0;
            var i = 0;
            while (i < index)
            {
                var c = template[i];
                // Outside quotes a caret escapes the next character, so both are skipped together.
                if (isBatchFile && c == '^' && !inQuotes)
                {
                    i += 2;
                    continue;
                }

                if (!isBatchFile && c == '\\')
                {
                    backslashes++;
                    i++;
                    continue;
                }

                if (c == '"' && (isBatchFile || backslashes % 2 == 0))
                {
                    inQuotes = !inQuotes;
                }
                backslashes = 0;
                i++;
            }
            // For scripts, i passes index only when a caret sits at index - 1. For executables,
            // any backslashes counted just before the placeholder make the context invalid.
            var hasInvalidPlaceholderContext = isBatchFile ? i > index : backslashes > 0;
            return (inQuotes, hasInvalidPlaceholderContext);
        }

        /// <summary>
        /// There is no word boundary, so "$textual" matches "$text" and leaves "ual" in place.
        /// </summary>
        [GeneratedRegex("\\$(?:text|file|param)")]
        private static partial Regex PlaceholderRegex();

        public static string EscapeExecutableArgument(string text)
        {
            // Newlines are turned into literal \r and \n first, so the value stays on one command
            // line.
            text = EscapeNewLines(text);
            var result = new StringBuilder(text.Length);
            var backslashes = 0;
            foreach (var c in text)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Backslashes before a quote are doubled and one more is added to escape the
                    // quote; a\"b becomes a\\\"b.
                    result.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    result.Append('\\', backslashes);
                }
                backslashes = 0;
                result.Append(c);
            }
            // Trailing backslashes are kept as they are; ReplacePlaceholders doubles them when a
            // closing quote follows.
            result.Append('\\', backslashes);
            return result.ToString();
        }

        public static string EscapeBatchFileArgument(string text)
        {
            text = EscapeNewLines(text);
            // Percent escaping runs before quotes are doubled, so the quotes in the percent
            // replacement are never produced here.
            text = EscapeBatchFilePercent(text);
            return text.Replace("\"", "\"\"");
        }

        public static string EscapeBatchFilePercent(string text)
        {
            // Each percent sign is replaced with a sequence that includes a cmd substring
            // expansion of the cd variable. This is also applied to the script path in
            // BuildBatchFileCommandLine.
            return text.Replace("%", "%%cd:~,%");
        }

        private static string EscapeNewLines(string text)
        {
            return text.Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
