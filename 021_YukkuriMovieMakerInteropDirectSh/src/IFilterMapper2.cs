/*
 * Wraps the native filter mapper used to register and find filters, and IFilterMapper3 builds on
 * it, while this class itself only holds the pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Registers and unregisters filters, and locates filters in the registry.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("b79bb0b0-33c1-11d1-abe1-00a0c905f375")]
    public class IFilterMapper2 : SharpGen.Runtime.ComObject
    {
        public IFilterMapper2(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterMapper2(System.IntPtr nativePtr)
        {
            // Zero gives null, and any other value gives a new wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterMapper2(nativePtr);
        }
    }
}
