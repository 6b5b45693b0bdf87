using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Exo
{
    /// <summary>
    /// Starts AviUtl, finds the window of its ExEdit (拡張編集) plug-in and drops .exo files on it.
    /// </summary>
    public static class AviUtlControler
    {
        const string ProcessName = "aviutl";
        const string ExEditWindowTitle = "拡張編集";

        delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("User32.dll")]
        static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("User32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("User32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        public static bool IsRunning() => Process.GetProcessesByName(ProcessName).Length > 0;

        public static void Run(string aviUtlPath)
        {
            Process.Start(new ProcessStartInfo(aviUtlPath)
            {
                WorkingDirectory = Path.GetDirectoryName(aviUtlPath) ?? "",
                UseShellExecute = true,
            });
        }

        /// <summary>Waits up to <paramref name="timeoutMilliseconds"/> for the ExEdit window; IntPtr.Zero if it never appears.</summary>
        public static async Task<IntPtr> WaitExEditAsync(int timeoutMilliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var hwnd = FindExEditWindow();
                if (hwnd != IntPtr.Zero || watch.ElapsedMilliseconds >= timeoutMilliseconds)
                    return hwnd;
                await Task.Delay(100);
            }
        }

        static IntPtr FindExEditWindow()
        {
            var ids = Process.GetProcessesByName(ProcessName).Select(x => (uint)x.Id).ToHashSet();
            if (ids.Count == 0) return IntPtr.Zero;
            var found = IntPtr.Zero;
            EnumWindows((hWnd, _) =>
            {
                GetWindowThreadProcessId(hWnd, out var pid);
                if (!ids.Contains(pid)) return true;
                var title = new StringBuilder(256);
                GetWindowText(hWnd, title, title.Capacity);
                if (!title.ToString().StartsWith(ExEditWindowTitle, StringComparison.Ordinal)) return true;
                found = hWnd;
                return false;
            }, IntPtr.Zero);
            return found;
        }

        /// <summary>
        /// Drops an .exo holding only the [exedit] header of <paramref name="videoInfo"/>, so that
        /// ExEdit has set up its scene (and read the custom track scripts just copied) before the
        /// real file arrives.
        /// </summary>
        public static async Task PreloadCustomTracks(IntPtr hwnd, VideoInfo videoInfo)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using var file = new TemporaryFile("exo");
            File.WriteAllText(file.FullName,
                $"[exedit]\r\nwidth={videoInfo.Width:F0}\r\nheight={videoInfo.Height:F0}\r\nrate={videoInfo.FPS:F0}\r\nscale=1\r\naudio_rate={videoInfo.Hz:F0}\r\naudio_ch=2\r\n",
                Encoding.GetEncoding("shift-jis"));
            await DropFileAsync(hwnd, file.FullName);
        }

        /// <summary>Posts WM_DROPFILES for <paramref name="file"/> and gives AviUtl a moment to read it.</summary>
        public static async Task DropFileAsync(IntPtr hwnd, string file)
        {
            WinAPIDropFilesProvider.DropFile(hwnd, [file]);
            await Task.Delay(1000);
        }
    }
}
