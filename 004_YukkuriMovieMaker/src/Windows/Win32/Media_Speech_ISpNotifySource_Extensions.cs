using Microsoft.Win32.SafeHandles;
using Windows.Win32.Media.Speech;
#nullable enable

namespace Windows.Win32;

/// <summary>
///  Provides metadata about how the <see cref = "Windows.Win32.Media.Speech.ISpNotifySource" /> interface
///  methods are  supposed to be called, via extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpNotifySource_Extensions
{
    /// <summary>
    /// Disposing or finalizing the returned handle does not close it,
    /// because ownsHandle is false; the notify source owns the handle.
    /// </summary>
    public static SafeFileHandle GetNotifyEventHandle_SafeHandle(this ISpNotifySource @this)
    {
        return new SafeFileHandle((nint)@this.GetNotifyEventHandle(), ownsHandle: false);
    }
}
