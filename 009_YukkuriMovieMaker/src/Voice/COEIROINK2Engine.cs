/*
 * Makes sure the speech engine answers with status "start", and starts it from the configured path
 * if it does not. LaunchIfNeedAsync first waits without a limit and launches only if that wait
 * throws, then waits again with a time limit. When the engine executable is started directly, it
 * is put in a kill-on-close job object so it ends with that job.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;
internal class COEIROINK2Engine
{
    private static readonly JobObject jobObject = JobObject.CreateAsKillOnJobClose();
    private static Process? process;

    public static async Task LaunchIfNeedAsync()
    {
        try
        {
            await WaitForStartAsync();
        }
        catch
        {
            if (Launch())
            {
                await WaitForStartSafeAsync();
            }
        }
    }

    /// <summary>
    /// Returns false when the path setting is empty or points nowhere. Otherwise it starts
    /// engine\engine.exe, found in the folder of the configured file, but only when the engine
    /// option is on and that file exists. In every other case it starts the configured file itself,
    /// which is not added to the job.
    /// </summary>
    static bool Launch()
    {
        if(string.IsNullOrEmpty(COEIROINK2Settings.Default.Path) || !Path.Exists(COEIROINK2Settings.Default.Path))
        {
            return false;
        }
        // Drops the handle of any earlier launch before a new one can replace it.
        process?.Dispose();
        process = null;

        var enginePath = Path.Combine(Path.GetDirectoryName(COEIROINK2Settings.Default.Path)!, "engine", "engine.exe");

        if (COEIROINK2Settings.Default.IsEngineEnabled && !string.IsNullOrEmpty(enginePath) && Path.Exists(enginePath))
        {
            process = Process.Start(new ProcessStartInfo
            {
                FileName = enginePath,
                WorkingDirectory = Path.GetDirectoryName(enginePath),
                CreateNoWindow = true,
                UseShellExecute = false,
            });
            jobObject.AssignProcess(process);
        }
        else
        {
            Process.Start(COEIROINK2Settings.Default.Path);
        }
        return true;
    }

    /// <summary>
    /// Polls every 100 ms for as long as the engine keeps answering, and ends only on "start" or on
    /// an exception.
    /// </summary>
    private static async Task WaitForStartAsync()
    {
        while (await COEIROINK2API.GetStatusAsync() != "start")
        {
            await Task.Delay(100);
        }
    }

    private static async Task WaitForStartSafeAsync()
    {
        int time = 0;
        // Gives up silently after 300 polls of 100 ms each. Request time is not counted, so the
        // real wait can run past 30 seconds.
        while (await COEIROINK2API.GetStatusSafeAsync() != "start" && time < 30000)
        {
            await Task.Delay(100);
            time += 100;
        }
    }
}
