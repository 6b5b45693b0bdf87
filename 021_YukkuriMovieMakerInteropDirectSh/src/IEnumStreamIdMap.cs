/*
 * Wraps the native enumerator that maps stream IDs to output pins, and callers get an instance
 * only through the constructor or the explicit cast from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Enumerator interface for looking up output pins by stream ID.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("945C1566-6202-46fc-96C7-D87F289C6534")]
    public class IEnumStreamIdMap : SharpGen.Runtime.ComObject
    {
        public IEnumStreamIdMap(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEnumStreamIdMap(System.IntPtr nativePtr)
        {
            // A zero pointer gives null, so callers must check the result.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEnumStreamIdMap(nativePtr);
        }
    }
}
