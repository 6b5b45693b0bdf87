using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>This interface sets and gets the output file names of filters that write to files.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("a2104830-7c70-11cf-8bce-00aa00a3f1a6")]
    public class IFileSinkFilter : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the pointer without validation. Zero is not turned into null here.
        /// </summary>
        public IFileSinkFilter(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFileSinkFilter(System.IntPtr nativePtr)
        {
            // Zero maps to null so a missing sink interface is seen as null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFileSinkFilter(nativePtr);
        }
    }
}
