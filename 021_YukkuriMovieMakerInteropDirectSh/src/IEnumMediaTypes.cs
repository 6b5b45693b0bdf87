using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IEnumMediaTypes" /></c> interface enumerates a list of the media types supported by a pin.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("89c31040-846b-11ce-97d3-00aa0055595a")]
    public class IEnumMediaTypes : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// The pointer is stored as given. Use the explicit cast when the source may supply zero.
        /// </summary>
        public IEnumMediaTypes(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IEnumMediaTypes(System.IntPtr nativePtr)
        {
            // A zero pointer returns null instead of a wrapper, so an enumerator that was not
            // obtained is caught early.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IEnumMediaTypes(nativePtr);
        }
    }
}
