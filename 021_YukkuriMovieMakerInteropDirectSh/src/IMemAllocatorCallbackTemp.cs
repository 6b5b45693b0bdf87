using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Extends <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMemAllocator" /></c> with a release notification callback and a count of free samples.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("379a0cf0-c1de-11d2-abf5-00a0c905f375")]
    public partial class IMemAllocatorCallbackTemp : IMemAllocator
    {
        /// <summary>
        /// Extends the IMemAllocator wrapper. The pointer is stored without a zero check.
        /// </summary>
        public IMemAllocatorCallbackTemp(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMemAllocatorCallbackTemp(System.IntPtr nativePtr)
        {
            // A zero pointer returns null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMemAllocatorCallbackTemp(nativePtr);
        }

        /// <summary>
        /// Each read is a live native query, so the count can change between reads while samples
        /// are in use.
        /// </summary>
        public int FreeCount => GetFreeCount();
    }
}
