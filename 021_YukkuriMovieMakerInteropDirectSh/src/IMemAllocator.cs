/*
 * Wraps the native sample memory allocator, which IMemAllocatorCallbackTemp derives from and
 * IMemInputPin returns from Allocator, while this class itself only holds the pointer.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Controls media sample memory.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a8689c-0ad4-11ce-b03a-0020af0ba770")]
    public class IMemAllocator : SharpGen.Runtime.ComObject
    {
        public IMemAllocator(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMemAllocator(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMemAllocator(nativePtr);
        }
    }
}
