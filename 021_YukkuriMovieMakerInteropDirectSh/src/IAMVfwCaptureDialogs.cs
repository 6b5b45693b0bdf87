using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVfwCaptureDialogs Interface
    /// </summary>
    [Guid("D8D715A0-6E5E-11D0-B3F0-00AA003761C5")]
    public class IAMVfwCaptureDialogs : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given.
        /// </summary>
        public IAMVfwCaptureDialogs(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVfwCaptureDialogs(System.IntPtr nativePtr)
        {
            // A zero pointer yields null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVfwCaptureDialogs(nativePtr);
            }
            return null;
        }
    }
}
