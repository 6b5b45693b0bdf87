/*
 * Wraps the native interface that loads and saves media properties through an IMediaPropertyBag,
 * and the managed class offers only construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Loads and saves media properties through an <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaPropertyBag" /></c>.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5738E040-B67F-11d0-BD4D-00A0C911CE86")]
    public class IPersistMediaPropertyBag : SharpGen.Runtime.ComObject
    {
        public IPersistMediaPropertyBag(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IPersistMediaPropertyBag(System.IntPtr nativePtr)
        {
            // A zero pointer yields null, so callers must test the result before use.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IPersistMediaPropertyBag(nativePtr);
        }
    }
}
