using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMovieSetup Interface
    /// </summary>
    [Guid("a3d8cec0-7e5a-11cf-bbc5-00805f6cef20")]
    public class IAMovieSetup : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; a zero pointer is not rejected here.
        /// </summary>
        public IAMovieSetup(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMovieSetup(System.IntPtr nativePtr)
        {
            // Only a non-zero pointer produces a wrapper; zero gives null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMovieSetup(nativePtr);
            }
            return null;
        }
    }
}
