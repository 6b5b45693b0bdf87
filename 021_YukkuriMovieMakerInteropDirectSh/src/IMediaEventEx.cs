using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaEventEx" /></c> interface provides the same functionality as <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaEvent" /></c>, but with asynchronous notification to lessen the need for polling.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868c0-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaEventEx : IMediaEvent
    {
        /// <summary>
        /// Extends the IMediaEvent wrapper, so EventHandle is available here too.
        /// </summary>
        public IMediaEventEx(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaEventEx(System.IntPtr nativePtr)
        {
            // Zero becomes null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaEventEx(nativePtr);
        }

        /// <summary>
        /// Both directions are direct native calls. A value that was set is not kept on the managed
        /// side.
        /// </summary>
        public int NotifyFlags
        {
            get => GetNotifyFlags();
            set => SetNotifyFlags(value);
        }
    }
}
