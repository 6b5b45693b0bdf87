using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMStreamConfig Interface
    /// </summary>
    [Guid("C6E13340-30AC-11d0-A18C-00A0C9118956")]
    public class IAMStreamConfig : ComObject
    {
        /// <summary>
        /// Stores the pointer with no check.
        /// </summary>
        public IAMStreamConfig(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMStreamConfig(System.IntPtr nativePtr)
        {
            // Zero gives null instead of a wrapper around no object.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMStreamConfig(nativePtr);
            }
            return null;
        }
    }
}
