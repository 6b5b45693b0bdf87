using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Implemented by applications, the <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMemAllocatorNotifyCallbackTemp" /></c> interface receives notification when a sample is released to the allocator.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("92980b30-c1de-11d2-abf5-00a0c905f375")]
    public class IMemAllocatorNotifyCallbackTemp : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the callback pointer with no zero check. Only construction and casting are
        /// exposed.
        /// </summary>
        public IMemAllocatorNotifyCallbackTemp(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMemAllocatorNotifyCallbackTemp(System.IntPtr nativePtr)
        {
            // Returns null for zero, so an absent callback can be tested with a null check.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMemAllocatorNotifyCallbackTemp(nativePtr);
        }
    }
}
