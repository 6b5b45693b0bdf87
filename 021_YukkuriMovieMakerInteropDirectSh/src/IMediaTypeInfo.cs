using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Contains information about a media type, at a level to allow a user interface to display it (for example in a properties page).</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868bc-0ad4-11ce-b03a-0020af0ba770")]
    public class IMediaTypeInfo : IDispatch
    {
        /// <summary>
        /// Derives from the IDispatch wrapper. The pointer is not checked.
        /// </summary>
        public IMediaTypeInfo(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaTypeInfo(System.IntPtr nativePtr)
        {
            // A zero pointer yields null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaTypeInfo(nativePtr);
        }
    }
}
