using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IEnumPins" /></c> interface is an enumerator for pins attached to a filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a86892-0ad4-11ce-b03a-0020af0ba770")]
    public class IEnumPins : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the given pin enumerator pointer with no zero check.
        /// </summary>
        public IEnumPins(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEnumPins(System.IntPtr nativePtr)
        {
            // Maps a zero pointer to null so callers can branch on null before enumerating.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEnumPins(nativePtr);
        }
    }
}
