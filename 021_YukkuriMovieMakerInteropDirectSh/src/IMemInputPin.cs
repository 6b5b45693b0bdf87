/*
 * Wraps the native memory input pin and exposes two read-only values: the allocator in use and the
 * allocator requirements as an AllocatorProperties value.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMemInputPin" /></c> interface describes memory transport behavior between upstream and downstream pins.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a8689d-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMemInputPin : SharpGen.Runtime.ComObject
    {
        public IMemInputPin(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMemInputPin(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMemInputPin(nativePtr);
        }

        /// <summary>
        /// Calls GetAllocator on each read and keeps no stored reference, so nothing is cached
        /// between accesses.
        /// </summary>
        public YukkuriMovieMaker.Interop.DirectShow.IMemAllocator Allocator => GetAllocator();

        /// <summary>
        /// Likewise fetched again on every read.
        /// </summary>
        public YukkuriMovieMaker.Interop.DirectShow.AllocatorProperties AllocatorRequirements => GetAllocatorRequirements();
    }
}
