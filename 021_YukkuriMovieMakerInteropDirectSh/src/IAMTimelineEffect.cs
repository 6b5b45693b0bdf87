using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineEffect Interface
    /// </summary>
    [Guid("BCE0C264-622D-11d2-8CAD-00A024580902")]
    public class IAMTimelineEffect : ComObject
    {
        /// <summary>
        /// Stores the pointer without validation.
        /// </summary>
        public IAMTimelineEffect(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineEffect(System.IntPtr nativePtr)
        {
            // A zero pointer gives null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineEffect(nativePtr);
            }
            return null;
        }
    }
}
