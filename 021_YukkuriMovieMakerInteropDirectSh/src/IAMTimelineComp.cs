using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineComp Interface
    /// </summary>
    [Guid("EAE58536-622E-11d2-8CAD-00A024580902")]
    public class IAMTimelineComp : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IAMTimelineComp(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineComp(System.IntPtr nativePtr)
        {
            // Zero yields null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineComp(nativePtr);
            }
            return null;
        }
    }
}
