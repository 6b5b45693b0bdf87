/*
 * Chooses the directory from which FFmpeg's executable and DLLs are loaded. The user resource
 * folder wins only when it contains every DLL named in FFmpeg.AutoGen's LibraryVersionMap and an
 * ffmpeg.exe whose -version output reports the same major versions; otherwise the bundled folder
 * is returned without any check. The choice is made once, under a lock, and cached for the rest of
 * the process, so later changes to either folder go unnoticed.
 */
using System.Diagnostics;
using FFmpeg.AutoGen;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

public static class FFmpegResourceLocator
{
    private static readonly System.Threading.Lock sync = new();
    private static string? cachedDirectory;

    public static string GetFFmpegDirectory()
    {
        // Lock-free fast path once the directory is cached; the second check inside the lock stops
        // two first callers from both running the validation.
        if (cachedDirectory != null)
        {
            return cachedDirectory;
        }

        using (sync.EnterScope())
        {
            if (cachedDirectory != null)
            {
                return cachedDirectory;
            }

            string userDirectory = GetUserFFmpegDirectory();
            string bundledDirectory = GetBundledFFmpegDirectory();
            // Validation may start ffmpeg.exe, so this line can block for up to the process
            // timeout on the first call.
            cachedDirectory = IsValidFFmpegDirectory(userDirectory)
                ? userDirectory
                : bundledDirectory;

            return cachedDirectory;
        }
    }

    /// <summary>
    /// Both path getters resolve through the same cached choice, so the exe and DLLs always come
    /// from one folder.
    /// </summary>
    public static string GetFFmpegExePath()
    {
        return Path.Combine(GetFFmpegDirectory(), "ffmpeg.exe");
    }

    public static string GetFFmpegDllDirectory()
    {
        return GetFFmpegDirectory();
    }

    public static string GetUserFFmpegDirectory()
    {
        return Path.Combine(AppDirectories.UserResourceDirectory, "ffmpeg");
    }

    private static string GetBundledFFmpegDirectory()
    {
        return Path.Combine(AppDirectories.ResourceDirectory, "bin", "x64", "ffmpeg");
    }

    private static bool IsValidFFmpegDirectory(string directory)
    {
        // Checks run from cheapest to most expensive; the process launch happens only when the
        // folder exists and every DLL is present.
        if (!Directory.Exists(directory))
        {
            return false;
        }

        if (!AreRequiredDllsPresent(directory))
        {
            return false;
        }

        if (!IsExeVersionMatched(directory))
        {
            return false;
        }

        return true;
    }

    private static bool AreRequiredDllsPresent(string directory)
    {
        foreach (var (libraryName, majorVersion) in ffmpeg.LibraryVersionMap)
        {
            // Example: an entry ("avcodec", 61) requires avcodec-61.dll in the folder.
            string dllName = $"{libraryName}-{majorVersion}.dll";
            string dllPath = Path.Combine(directory, dllName);
            if (!File.Exists(dllPath))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// ffmpeg.exe の `-version` 出力から各ライブラリのメジャーバージョンを取り出し、<see cref="ffmpeg.LibraryVersionMap"/>
    /// が期待するメジャーバージョンと一致するか検証する。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "プロセス起動失敗時は同梱版へフォールバックする")]
    private static bool IsExeVersionMatched(string directory)
    {
        string exePath = Path.Combine(directory, "ffmpeg.exe");
        if (!File.Exists(exePath))
        {
            return false;
        }

        string output;
        try
        {
            using var process = new Process
            {
                StartInfo = new ProcessStartInfo(exePath, "-version")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };

            if (!process.Start())
            {
                return false;
            }

            // Standard output is read to the end before the wait, so a full output pipe cannot
            // block the child process.
            output = process.StandardOutput.ReadToEnd();
            // Waits up to 60,000 ms; a process still running after that is killed along with its
            // children, and the folder is rejected.
            if (!process.WaitForExit(60000))
            {
                try { process.Kill(entireProcessTree: true); } catch { }
                return false;
            }
        }
        catch
        {
            return false;
        }

        // Every library in the map must appear in the output with exactly the expected major
        // version; one missing line is enough to reject the folder.
        foreach (var (libraryName, requiredMajor) in ffmpeg.LibraryVersionMap)
        {
            if (!TryParseLibraryMajorFromVersionOutput(output, libraryName, out int foundMajor))
            {
                return false;
            }

            if (foundMajor != requiredMajor)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// `ffmpeg -version` の出力から指定ライブラリ（例 "avformat" → 行頭 "libavformat"）のメジャーバージョンを抜き出す。
    /// 行頭の空白とライブラリ名後の空白の長さに依存しない（"libavformat      61.7.100 / 61.7.100" など）。
    /// </summary>
    private static bool TryParseLibraryMajorFromVersionOutput(string output, string libraryName, out int major)
    {
        major = 0;
        string token = "lib" + libraryName;
        foreach (var rawLine in output.Split('\n'))
        {
            string trimmedStart = rawLine.TrimStart();
            if (!trimmedStart.StartsWith(token, StringComparison.Ordinal))
            {
                continue;
            }

            var rest = trimmedStart.AsSpan(token.Length);
            // Requiring whitespace right after the name stops a longer name that merely starts
            // with the token from matching.
            if (rest.IsEmpty || !char.IsWhiteSpace(rest[0]))
            {
                continue;
            }

            rest = rest.TrimStart();
            // Example: "libavformat      61.7.100 / 61.7.100" leaves "61.7.100 / 61.7.100" here,
            // the dot is at index 2, and major parses as 61.
            int dotIndex = rest.IndexOf('.');
            // A dot at index 0 or no dot at all means there is no leading number, so the line is
            // skipped.
            if (dotIndex <= 0)
            {
                continue;
            }

            if (int.TryParse(rest[..dotIndex], out major))
            {
                return true;
            }
        }

        return false;
    }
}
