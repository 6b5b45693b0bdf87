/*
 * Same controller as ServiceControl, but created from the RemoteService2 ProgID; IsHostStarted and
 * StartHost reach the COM members by their own names.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class ServiceControl2 : COMWrapper
    {
        public ServiceControl2() : base(CeVIOAIHelper.GetCeVIOClassType("ServiceControl2"))
        {
        }

        public bool IsHostStarted => (bool)GetProperty();
        public HostStartResult StartHost(bool noWait) => (HostStartResult)InvokeMethod(new object[] { noWait });
        public void CloseHost(int mode) => InvokeMethod(new object[] { mode });
    }
}
