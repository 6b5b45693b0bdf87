/*
 * Reports which processes hold given files open, using a Windows Restart Manager session.
 * GetLockingProcesses drops null or empty paths, starts a session and registers the files. It then
 * calls RmGetList twice: once with no buffer to learn the count, then with an array of that size.
 * Each entry becomes the app name, or else the service short name, with its PID, and duplicates
 * are removed in first-seen order. Any failing call or exception yields an empty list, and once
 * the session starts it is always ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace YukkuriMovieMaker.Updater
{
    /// <summary>
    /// ファイルを使用中のプロセスをRestart Manager APIで取得するクラスです。
    /// </summary>
    static class RestartManager
    {
        /// <summary>
        /// Character counts defined by the Restart Manager API; each +1 allocation leaves room for
        /// a terminating null.
        /// </summary>
        const int CCH_RM_SESSION_KEY = 32;
        const int CCH_RM_MAX_APP_NAME = 255;
        const int CCH_RM_MAX_SVC_NAME = 63;
        /// <summary>
        /// Returned when the supplied array is too small; the first RmGetList call is expected to
        /// return it.
        /// </summary>
        const int ERROR_MORE_DATA = 234;

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, StringBuilder strSessionKey);

        [DllImport("rstrtmgr.dll")]
        static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmRegisterResources(uint pSessionHandle,
            uint nFiles,
            string[] rgsFilenames,
            uint nApplications,
            RM_UNIQUE_PROCESS[]? rgApplications,
            uint nServices,
            string[]? rgsServiceNames);

        [DllImport("rstrtmgr.dll")]
        static extern int RmGetList(uint dwSessionHandle,
            out uint pnProcInfoNeeded,
            ref uint pnProcInfo,
            [In, Out] RM_PROCESS_INFO[]? rgAffectedApps,
            out uint lpdwRebootReasons);

        /// <summary>
        /// ファイルパスを指定して、そのファイルを使用しているプロセス名とPIDを取得します。
        /// </summary>
        /// <param name="filePaths">ファイルパス</param>
        /// <returns>ファイルを使用中プロセスのプロセス名（PID付き）のコレクション。
        /// 取得に失敗した場合は、空のコレクションを返します。</returns>
        public static IReadOnlyList<string> GetLockingProcesses(IEnumerable<string> filePaths)
        {
            //nullやempty文字を除去
            var assemblies = filePaths.Where(path => !string.IsNullOrEmpty(path)).ToArray();
            if (assemblies.Length is 0)
            {
                return Array.Empty<string>();
            }

            // 33 characters: the 32-character session key plus terminator.
            var key = new StringBuilder(CCH_RM_SESSION_KEY + 1);
            if (RmStartSession(out var handle, 0, key) is not 0)
            {
                return Array.Empty<string>();
            }

            try
            {
                if (RmRegisterResources(
                    handle,
                    (uint)assemblies.Length,
                    assemblies,
                    0,
                    null,
                    0,
                    null) is not 0)
                {
                    return Array.Empty<string>();
                }

                uint pnProcInfoNeeded = 0, pnProcInfo = 0;
                // Zero-length probe: a return of 0 means no process holds the files, and that case
                // also returns an empty list.
                if (RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, null, out var lpdwRebootReasons) != ERROR_MORE_DATA || pnProcInfoNeeded == 0)
                {
                    return Array.Empty<string>();
                }

                var processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];
                pnProcInfo = pnProcInfoNeeded;
                // If the count grows between the two calls, this call does not return 0 and the
                // result is an empty list.
                if (RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, processInfo, out lpdwRebootReasons) is not 0)
                {
                    return Array.Empty<string>();
                }

                var processes = new List<string>();
                var set = new HashSet<string>();
                for (int i = 0; i < pnProcInfo; i++)
                {
                    var process = processInfo[i];
                    // Service entries fall back to the short service name; if both names are empty
                    // only the PID is shown, e.g. "PID 1234".
                    var name = string.IsNullOrEmpty(process.strAppName)
                        ? process.strServiceShortName
                        : process.strAppName;
                    var display = string.IsNullOrEmpty(name)
                        ? $"PID {process.Process.dwProcessId}"
                        : $"{name} (PID {process.Process.dwProcessId})";
                    // The HashSet drops repeated display strings while the List keeps first-seen
                    // order.
                    if (set.Add(display))
                    {
                        processes.Add(display);
                    }
                }
                return processes;
            }
            catch
            {
                return Array.Empty<string>();
            }
            finally
            {
                // Reached only after RmStartSession succeeded, so the handle is a real session.
                RmEndSession(handle);
            }
        }

        enum RM_APP_TYPE
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
        }

        [StructLayout(LayoutKind.Sequential)]
        struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Field order and sizes must mirror the native struct: ByValTStr inlines fixed 256- and
        /// 64-character arrays, and bRestartable marshals as a 4-byte BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;
            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }
    }
}
