/*
 * Brings a TtsControl toward a connected state for a host. An initialized control whose status is
 * idle or busy is disconnected first, and an uninitialized one is initialized with the host.
 */
using AI.Talk.Editor.Api;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal static class TtsControlEx
    {
        public static void Run(this TtsControl control, string host)
        {
            if (control.IsInitialized)
            {
                if (control.Status is HostStatus.Idle or HostStatus.Busy)
                {
                    control.Disconnect();
                }
            }

            if (!control.IsInitialized)
            {
                control.Initialize(host);
            }

            // The status checks run one after another, so a host started here is also connected in
            // the same call if its status becomes NotConnected.
            if (control.Status == HostStatus.NotRunning)
            {
                control.StartHost();
            }

            if (control.Status == HostStatus.NotConnected)
            {
                control.Connect();
            }
        }
    }
}
