/*
 * Wraps the native sink through which filters notify the Filter Graph Manager of events, offering
 * only construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Allows filters to notify the Filter Graph Manager of events.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868a2-0ad4-11ce-b03a-0020af0ba770")]
    public class IMediaEventSink : SharpGen.Runtime.ComObject
    {
        public IMediaEventSink(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaEventSink(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer and a new wrapper otherwise.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaEventSink(nativePtr);
        }
    }
}
