using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineTrack Interface
    /// </summary>
    [Guid("EAE58538-622E-11d2-8CAD-00A024580902")]
    public class IAMTimelineTrack : ComObject
    {
        /// <summary>
        /// Stores the pointer without a check.
        /// </summary>
        public IAMTimelineTrack(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineTrack(System.IntPtr nativePtr)
        {
            // Zero gives null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineTrack(nativePtr);
            }
            return null;
        }
    }
}
