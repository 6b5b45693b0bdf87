/*
 * Wraps the native media property bag, deriving from CppObject rather than ComObject like most
 * wrappers here, and offers only construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Stores property/value pairs that describe a media file.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("6025A880-C0D5-11d0-BD4E-00A0C911CE86")]
    public class IMediaPropertyBag : SharpGen.Runtime.CppObject
    {
        public IMediaPropertyBag(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaPropertyBag(System.IntPtr nativePtr)
        {
            // Zero gives null, and anything else gives a new wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaPropertyBag(nativePtr);
        }
    }
}
