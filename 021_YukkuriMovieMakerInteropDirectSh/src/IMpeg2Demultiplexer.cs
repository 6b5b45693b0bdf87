/*
 * Wraps the native interface that creates output pins on a demultiplexer filter and adds no
 * members beyond construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Creates output pins on a demultiplexer filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("436eee9c-264f-4242-90e1-4e330c107512")]
    public class IMpeg2Demultiplexer : SharpGen.Runtime.ComObject
    {
        public IMpeg2Demultiplexer(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMpeg2Demultiplexer(System.IntPtr nativePtr)
        {
            // Zero becomes null, and anything else becomes a new wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMpeg2Demultiplexer(nativePtr);
        }
    }
}
