/*
 * Appends timestamped lines to one log file, whose name comes from the time the static Default
 * instance is built. The first ordinary write is preceded by an environment header: app version,
 * OS, runtime, CPU, GPU and memory from WMI, and user plugin files with short hashes. One lock
 * serializes file access within an instance, and Append swallows every error, so Write never
 * throws. Export copies the current file elsewhere, writing the header first if nothing has
 * written it yet.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Commons
{
    public class Log
    {
        /// <summary>
        /// Creates the missing parent directory up front; a bare file name has no directory part
        /// and skips this step.
        /// </summary>
        private Log(string path)
        {
            string? dir = System.IO.Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dir) is false)
            {
                if (Directory.Exists(dir) is false)
                {
                    Directory.CreateDirectory(dir);
                }
            }
            this.path = path;
        }


        private readonly string path;
        /// <summary>
        /// This is set before the header is written, so a header write that fails is not retried on
        /// later calls.
        /// </summary>
        private bool isHeaderWritten = false;

        private readonly Lock locker = new();
        public void Write(string message, Exception exception)
        {
            Append($"{message}\r\n{exception}");
        }
        public void Write(string message)
        {
            Append(message);
        }
        public void WriteDeveloperModeLog()
        {
            // Skips the header, so enabling developer mode does not by itself trigger the
            // environment dump; the next ordinary write still adds it.
            Append("\"開発者モードが有効になりました\"", true);
        }

        private static string GetCurrentDateTag() => DateTime.Now.ToString("[yyyy/MM/dd HH:mm:ss.ff]");

        private void Append(string message, bool skipHeader = false)
        {
            try
            {
                // The header and the line are written under one lock, so entries from concurrent
                // writers do not interleave.
                using (locker.EnterScope())
                {
                    if (!skipHeader && !isHeaderWritten)
                    {
                        WriteHeader();
                    }
                    // Each entry reopens the file in append mode and disposes the writer, flushing
                    // the file after every line.
                    using (var sw = new StreamWriter(path, true, Encoding.UTF8))
                    {
                        sw.WriteLine(GetCurrentDateTag() + " " + message);
                    }
                }
            }
            catch { }
        }

        private void WriteHeader()
        {
            isHeaderWritten = true;
            using (var sw = new StreamWriter(path, true, Encoding.UTF8))
            {
                sw.WriteLine(GetEnvironment() + "\r\n------------------- ");
            }
        }
        public static string GetEnvironment()
        {
            string message = "";
            // Each section appends to message; an exception stops the remaining sections and
            // returns the partial text with an Unknown note.
            try
            {


                message += $"{Texts.YukkuriMovieMaker} v{AppVersion.Current}\r\n";

                message += $"{DateTime.Now}\r\n";

                message += $"{System.Runtime.InteropServices.RuntimeInformation.OSDescription} / " +
                          $"{System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture} Process on " +
                          $"{System.Runtime.InteropServices.RuntimeInformation.OSArchitecture} OS\r\n";

                message += System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription + "\r\n";

                message += GetWMI("Win32_Processor", "CPU : {0}", "Name");

                message += GetWMI("Win32_VideoController", "GPU : {0}", "Name");

                message += GetWMI("Win32_OperatingSystem",
                    $"{Texts.FreePhysicalMemory} : {{0:N0}} / {{1:N0}}KB\r\n" +
                    $"{Texts.FreeVirtualMemory} : {{2:N0}} / {{3:N0}}KB\r\n" +
                    $"{Texts.FreeSpaceInPagingFiles} : {{4:N0}} / {{5:N0}}KB\r\n",
                    ["FreePhysicalMemory", "TotalVisibleMemorySize", "FreeVirtualMemory", "TotalVirtualMemorySize",
                     "FreeSpaceInPagingFiles", "SizeStoredInPagingFiles"]);

                message = message + "\r\n";

                var pluginPaths = PluginLoader.UserPlugins
                        .Select(plugin => (plugin.GetType().Assembly.Location, plugin.Name));
                var videoEffectPaths = PluginLoader.UserVideoEffects
                    .Select(type => (type.Assembly.Location, new VideoEffectFactory(type).Name));
                var audioEffectPaths = PluginLoader.UserAudioEffects
                    .Select(type => (type.Assembly.Location, new AudioEffectFactory(type).Name));

                message += "Plugins:\r\n";
                // Plugin, video-effect and audio-effect entries are grouped by assembly file, so
                // each DLL is listed once with its distinct names.
                foreach (var path in pluginPaths.Concat(videoEffectPaths).Concat(audioEffectPaths)
                    .GroupBy(x => x.Location)
                    .Select(x =>
                    {
                        var location = x.Key;

                        var hash = GetHashIDFromFile(location);

                        var names = x.Select(y => y.Name).Distinct().ToArray();

                        return $"{Path.GetFileName(location)} ({hash}) / {string.Join(", ", names)}";

                    })
                    )
                {

                    message = message + path + "\r\n";
                }
            }
            catch (Exception ex)
            {
                message = message + Texts.Unknown + "：" + ex.Message + "\r\n";
            }

            return message;
        }

        private static string GetHashIDFromFile(string plugin)
        {
            using var md5 = MD5.Create();
            using var fs = File.OpenRead(plugin);

            // Keeps the first 12 hex characters (48 bits) of the file's MD5 digest.
            return Convert.ToHexString(md5.ComputeHash(fs))[..12];
        }

        /// <summary>
        /// Formats each WMI row with format, filling {0}, {1} and so on from names in order. Every
        /// row is prefixed with a line break, and any error becomes an Unknown line.
        /// </summary>
        private static string GetWMI(string c, string format, params string[] names)
        {
            try
            {
                var infos = WMIInfo.GetInfo(c, names)
                    .Select(dic => string.Format(format, names.Select(name => dic[name]).ToArray()));

                return infos.Aggregate("", (a, b) => a + "\r\n" + b);
            }
            catch (Exception e)
            {
                return Texts.Unknown + "：" + e.Message + "\r\n";
            }
        }

        /// <summary>
        /// Replacements are plain substring matches, so matching text anywhere in the message is
        /// masked as well.
        /// </summary>
        public static string GetAnonymousExceptionString(Exception exception) => $"{exception}"
            .Replace(Environment.UserName, "\\<User>\\")
            .Replace(Environment.MachineName, "\\<Machine>\\")
            .Replace(Environment.UserDomainName, "\\<UserDomain>\\");
        /// <summary>
        /// Writing the header first guarantees the source file exists; File.Copy overwrites the
        /// destination and, unlike Append, lets IO errors reach the caller.
        /// </summary>
        public void Export(string path)
        {
            using (locker.EnterScope())
            {
                if (isHeaderWritten is false)
                {
                    WriteHeader();
                }
                File.Copy(this.path, path, true);
            }
        }

        public static Log Default => @default;
        /// <summary>
        /// The file name carries the current time at initialization, down to hundredths of a
        /// second.
        /// </summary>
        private static readonly Log @default = new Log(System.IO.Path.Combine(AppDirectories.LogDirectory, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss_ff") + ".log"));

    }
}
