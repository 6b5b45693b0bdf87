/*
 * Managed wrapper for the native encoder interface that adds no members beyond construction from a
 * raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    [System.Runtime.InteropServices.GuidAttribute("70423839-6ACC-4b23-B079-21DBF08156A5")]
    public class IEncoderAPI : SharpGen.Runtime.ComObject
    {
        public IEncoderAPI(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEncoderAPI(System.IntPtr nativePtr)
        {
            // Zero yields null instead of a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEncoderAPI(nativePtr);
        }
    }
}
