/*
 * Wraps the native filter enumerator pointer and offers only construction, with the explicit cast
 * turning a zero pointer into null.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IEnumFilters interface enumerates the filters in the graph.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a86893-0ad4-11ce-b03a-0020af0ba770")]
    public class IEnumFilters : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// The constructor passes the pointer straight to the base class and does not test it for
        /// zero.
        /// </summary>
        public IEnumFilters(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEnumFilters(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEnumFilters(nativePtr);
        }
    }
}
