using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVfwCompressDialogs Interface
    /// </summary>
    [Guid("D8D715A3-6E5E-11D0-B3F0-00AA003761C5")]
    public class IAMVfwCompressDialogs : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected here.
        /// </summary>
        public IAMVfwCompressDialogs(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVfwCompressDialogs(System.IntPtr nativePtr)
        {
            // Zero maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVfwCompressDialogs(nativePtr);
            }
            return null;
        }
    }
}
