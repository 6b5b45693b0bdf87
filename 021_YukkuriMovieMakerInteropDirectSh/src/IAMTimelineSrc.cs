using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineSrc Interface
    /// </summary>
    [Guid("78530B79-61F9-11D2-8CAD-00A024580902")]
    public class IAMTimelineSrc : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IAMTimelineSrc(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineSrc(System.IntPtr nativePtr)
        {
            // Zero yields null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineSrc(nativePtr);
            }
            return null;
        }
    }
}
