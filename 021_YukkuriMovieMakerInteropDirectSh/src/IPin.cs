using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IPin" /></c> interface represents a media data connection point on a filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a86891-0ad4-11ce-b03a-0020af0ba770")]
    public class IPin : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Stores the pin pointer as given, and zero is not rejected.
        /// </summary>
        public IPin(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IPin(System.IntPtr nativePtr)
        {
            // Zero maps to null, so callers can test for a pin with a null check.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IPin(nativePtr);
        }
    }
}
