using Microsoft.Win32.SafeHandles;
using Windows.Win32.Foundation;
using Windows.Win32.Media.Speech;
#nullable enable

namespace Windows.Win32;

/// <summary>
///  Provides metadata about how the <see cref = "Windows.Win32.Media.Speech.ISpEventSource" /> interface
///  methods are  supposed to be called, via extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpEventSource_Extensions
{
    /// <summary>
    /// Disposing or finalizing the returned handle does not close it, because it is created with
    /// ownsHandle set to false; the notify source owns the handle.
    /// </summary>
    public static SafeFileHandle GetNotifyEventHandle_SafeHandle(this ISpEventSource @this)
    {
        return new SafeFileHandle((nint)@this.GetNotifyEventHandle(), ownsHandle: false);
    }

    /// <summary>
    /// pEventArray must be the first of at least ulCount contiguous SPEVENT slots, such as an array
    /// element; pulFetched receives how many were written.
    /// </summary>
    public unsafe static void GetEvents(this ISpEventSource @this, uint ulCount, ref SPEVENT pEventArray, ref uint pulFetched)
    {
        fixed (SPEVENT* pEventArray1 = &pEventArray)
            @this.GetEvents(ulCount, pEventArray1, ref pulFetched);
    }

    public unsafe static void GetInfo(this ISpEventSource @this, ref SPEVENTSOURCEINFO pInfo)
    {
        fixed (SPEVENTSOURCEINFO* pInfo1 = &pInfo)
            @this.GetInfo(pInfo1);
    }
}
