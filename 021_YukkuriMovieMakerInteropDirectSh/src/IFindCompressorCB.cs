/*
 * Wraps a native callback that supplies a compressor for a media type, and the managed side only
 * constructs the wrapper from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Callback that supplies a compressor filter for a given media type.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F03FA8DE-879A-4d59-9B2C-26BB1CF83461")]
    public class IFindCompressorCB : SharpGen.Runtime.ComObject
    {
        public IFindCompressorCB(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFindCompressorCB(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null, and every other pointer maps to a separate new wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFindCompressorCB(nativePtr);
        }
    }
}
