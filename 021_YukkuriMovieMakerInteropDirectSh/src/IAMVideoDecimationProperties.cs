using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVideoDecimationProperties Interface
    /// </summary>
    [Guid("60d32930-13da-11d3-9ec6-c4fcaef5c7be")]
    public class IAMVideoDecimationProperties : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given, without checking it.
        /// </summary>
        public IAMVideoDecimationProperties(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVideoDecimationProperties(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVideoDecimationProperties(nativePtr);
            }
            return null;
        }
    }
}
