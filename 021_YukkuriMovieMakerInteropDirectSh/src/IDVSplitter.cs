/*
 * Wraps a native DV splitter interface pointer in a managed object whose only members build it
 * from a raw pointer, with null in giving null out.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Controls whether the DV Splitter filter discards alternate video frames.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("92a3a302-da7c-4a1f-ba7e-1802bb5d2d02")]
    public class IDVSplitter : SharpGen.Runtime.ComObject
    {
        public IDVSplitter(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDVSplitter(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null rather than to a wrapper around nothing.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDVSplitter(nativePtr);
        }
    }
}
