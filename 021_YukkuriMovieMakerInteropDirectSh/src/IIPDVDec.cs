using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IIPDVDec" /></c> interface is implemented by decoders that control IP processing (for example, the IP DV decoder).</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("b8e8bd60-0bfe-11d0-af91-00aa00b67a42")]
    public partial class IIPDVDec : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the decoder pointer with no zero check.
        /// </summary>
        public IIPDVDec(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IIPDVDec(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer rather than a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IIPDVDec(nativePtr);
        }

        /// <summary>
        /// Read-only here, and each read makes a native call. Nothing is cached.
        /// </summary>
        public int IPDisplay => GetIPDisplay();
    }
}
