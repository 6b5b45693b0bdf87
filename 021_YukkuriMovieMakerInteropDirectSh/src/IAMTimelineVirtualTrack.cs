using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineVirtualTrack Interface
    /// </summary>
    [Guid("A8ED5F80-C2C7-11d2-8D39-00A0C9441E20")]
    public class IAMTimelineVirtualTrack : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given, without checking it.
        /// </summary>
        public IAMTimelineVirtualTrack(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineVirtualTrack(System.IntPtr nativePtr)
        {
            // A zero pointer yields null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineVirtualTrack(nativePtr);
            }
            return null;
        }
    }
}
