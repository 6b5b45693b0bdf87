/*
 * Wraps a native graph cache interface derived from IDispatch, so it inherits TypeInfoCount and
 * adds only construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    [System.Runtime.InteropServices.GuidAttribute("AE9472BE-B0C3-11D2-8D24-00A0C9441E20")]
    public class IGrfCache : IDispatch
    {
        public IGrfCache(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IGrfCache(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IGrfCache(nativePtr);
        }
    }
}
