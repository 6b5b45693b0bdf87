/*
 * Wraps the native interface for reading and writing a device property set, and the managed class
 * exposes only construction from a raw pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IKsPropertySet interface provides access to a device property set.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("31EFAC30-515C-11d0-A9AA-00AA0061BE93")]
    public class IKsPropertySet : SharpGen.Runtime.ComObject
    {
        public IKsPropertySet(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IKsPropertySet(System.IntPtr nativePtr)
        {
            // A zero pointer becomes null instead of a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IKsPropertySet(nativePtr);
        }
    }
}
