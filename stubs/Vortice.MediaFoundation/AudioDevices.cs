// Stand-in for Vortice.MediaFoundation (not served by NuGet here): the audio endpoint notification
// types that 008's IMMNotificationClientShadow.cs calls into; device events come from Windows only.
using SharpGen.Runtime;
using SharpGen.Runtime.Win32;

namespace Vortice.MediaFoundation;

public enum DataFlow
{
    Render = 0,
    Capture = 1,
    All = 2,
}

public enum Role
{
    Console = 0,
    Multimedia = 1,
    Communications = 2,
}

/// <summary>Receives audio endpoint events (IMMNotificationClient).</summary>
[System.Runtime.InteropServices.Guid("7991eec9-7e89-4d85-8390-6c703cec60c0")]
public interface IMMNotificationClient : ICallbackable
{
    void OnDeviceStateChanged(string deviceId, int newState);
    void OnDeviceAdded(string deviceId);
    void OnDeviceRemoved(string deviceId);
    void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId);
    void OnPropertyValueChanged(string deviceId, PropertyKey key);
}

internal partial class IMMNotificationClientShadow
{
    protected internal unsafe partial class IMMNotificationClientVtbl
    {
        // The five IMMNotificationClient slots follow IUnknown's, in the interface's order.
        public IMMNotificationClientVtbl(int numberOfCallbackMethods) : base(numberOfCallbackMethods + 5)
        {
            AddMethod((delegate* unmanaged[Stdcall]<nint, void*, int, int>)&OnDeviceStateChanged_);
            AddMethod((delegate* unmanaged[Stdcall]<nint, void*, int>)&OnDeviceAdded_);
            AddMethod((delegate* unmanaged[Stdcall]<nint, void*, int>)&OnDeviceRemoved_);
            AddMethod((delegate* unmanaged[Stdcall]<nint, int, int, void*, int>)&OnDefaultDeviceChanged_);
            AddMethod((delegate* unmanaged[Stdcall]<nint, void*, PropertyKey, int>)&OnPropertyValueChanged_);
        }
    }
}
