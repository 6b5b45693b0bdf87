using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaEvent" /></c> interface provides a set of events to the caller for a <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IFilterGraph" /></c> object.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868b6-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaEvent : IDispatch
    {
        /// <summary>
        /// Derives from the IDispatch wrapper and is the base of IMediaEventEx. The pointer is not
        /// checked.
        /// </summary>
        public IMediaEvent(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaEvent(System.IntPtr nativePtr)
        {
            // A zero pointer yields null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaEvent(nativePtr);
        }

        /// <summary>
        /// This is a raw native handle returned as nint. The wrapper does not wrap it or manage its
        /// lifetime.
        /// </summary>
        public nint EventHandle => GetEventHandle();
    }
}
