using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IDVEnc" /></c> interface is implemented by filters that control the encoding parameters of a DV encoder (for example, the DV Video Encoder).</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("d18e17a0-aacb-11d0-afb0-00aa00b67a42")]
    public class IDVEnc : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Takes the native pointer as is. Use the explicit cast below when the pointer may be
        /// zero.
        /// </summary>
        public IDVEnc(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDVEnc(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer, so callers see a missing interface as null rather
            // than as a broken wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDVEnc(nativePtr);
        }
    }
}
