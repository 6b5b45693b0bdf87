using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Receives notifications from the Filter Graph Manager about state changes, clock changes and graph changes.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868af-0ad4-11ce-b03a-0020af0ba770")]
    public class IDistributorNotify : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps an existing native pointer without checking it. Passing zero gives an unusable
        /// object instead of null.
        /// </summary>
        public IDistributorNotify(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDistributorNotify(System.IntPtr nativePtr)
        {
            // Zero becomes null here, so a missing interface shows up as a null reference instead
            // of a wrapper around nothing.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDistributorNotify(nativePtr);
        }
    }
}
