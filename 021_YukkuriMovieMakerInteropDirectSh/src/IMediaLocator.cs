/*
 * Wraps the native interface that locates media files missing from their stored paths, and the
 * class keeps no data beyond the pointer in its base.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Locates media files that cannot be found at their original paths.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("288581E0-66CE-11d2-918F-00C0DF10D434")]
    public class IMediaLocator : SharpGen.Runtime.ComObject
    {
        public IMediaLocator(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaLocator(System.IntPtr nativePtr)
        {
            // Zero becomes null rather than a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaLocator(nativePtr);
        }
    }
}
