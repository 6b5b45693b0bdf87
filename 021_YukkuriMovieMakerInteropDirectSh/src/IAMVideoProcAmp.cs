using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVideoProcAmp Interface
    /// </summary>
    [Guid("C6E13360-30AC-11d0-A18C-00A0C9118956")]
    public class IAMVideoProcAmp : ComObject
    {
        /// <summary>
        /// Stores the pointer with no validation.
        /// </summary>
        public IAMVideoProcAmp(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVideoProcAmp(System.IntPtr nativePtr)
        {
            // Zero yields null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVideoProcAmp(nativePtr);
            }
            return null;
        }
    }
}
