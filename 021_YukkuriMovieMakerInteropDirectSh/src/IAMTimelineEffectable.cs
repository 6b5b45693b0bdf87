using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineEffectable Interface
    /// </summary>
    [Guid("EAE58537-622E-11d2-8CAD-00A024580902")]
    public class IAMTimelineEffectable : ComObject
    {
        /// <summary>
        /// Wraps the pointer with no check that it is non-zero.
        /// </summary>
        public IAMTimelineEffectable(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineEffectable(System.IntPtr nativePtr)
        {
            // Zero maps to null, so a missing interface reads as null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineEffectable(nativePtr);
            }
            return null;
        }
    }
}
