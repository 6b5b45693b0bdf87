using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Starts, pauses, stops and removes chains of filters in a filter graph.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("DCFBDCF6-0DC2-45f5-9AB2-7C330EA09C29")]
    public class IFilterChain : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Stores the native pointer without a zero check.
        /// </summary>
        public IFilterChain(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterChain(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer instead of a broken wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterChain(nativePtr);
        }
    }
}
