using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Creates a list of DirectShow filters, searching by media type, file name extension or filter merit.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868a3-0ad4-11ce-b03a-0020af0ba770")]
    public class IFilterMapper : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the pointer without checking it for zero.
        /// </summary>
        public IFilterMapper(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterMapper(System.IntPtr nativePtr)
        {
            // Zero maps to null, so a missing mapper is detected by a null check.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterMapper(nativePtr);
        }
    }
}
