/*
 * Wraps the native enumerator of registered filters and holds no state of its own beyond the
 * pointer kept by its base class.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Enumerates registered DirectShow filters.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868a4-0ad4-11ce-b03a-0020af0ba770")]
    public class IEnumRegFilters : SharpGen.Runtime.ComObject
    {
        public IEnumRegFilters(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEnumRegFilters(System.IntPtr nativePtr)
        {
            // Null for a zero pointer, else a new wrapper on each cast.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEnumRegFilters(nativePtr);
        }
    }
}
