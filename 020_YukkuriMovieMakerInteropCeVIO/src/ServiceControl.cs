/*
 * Host controller for the CeVIO service. Each member forwards to the COM member of its own name,
 * so StartHost calls the COM StartHost with the noWait flag.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class ServiceControl : COMWrapper
    {
        public ServiceControl() : base(CeVIOHelper.GetCeVIOClassType("ServiceControl"))
        {
        }

        public bool IsHostStarted => (bool)GetProperty();
        public HostStartResult StartHost(bool noWait) => (HostStartResult)InvokeMethod(new object[] { noWait });
        public void CloseHost(int mode) => InvokeMethod(new object[] { mode });
    }
}
