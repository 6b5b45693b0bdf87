using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Enables or disables the 219-level RGB conversion of the DV Video Encoder and DV Video Decoder filters.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("58473A19-2BC8-4663-8012-25F81BABDDD1")]
    public class Idvrgb219 : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Takes the native pointer unchecked. A zero pointer yields a wrapper whose calls fail.
        /// </summary>
        public Idvrgb219(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.Idvrgb219(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null, so absence can be tested with a null check.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.Idvrgb219(nativePtr);
        }
    }
}
