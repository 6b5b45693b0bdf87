using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVideoControl Interface
    /// </summary>
    [Guid("6a2e0670-28e4-11d0-a18c-00a0c9118956")]
    public class IAMVideoControl : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; no null check.
        /// </summary>
        public IAMVideoControl(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVideoControl(System.IntPtr nativePtr)
        {
            // Zero gives null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVideoControl(nativePtr);
            }
            return null;
        }
    }
}
