using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimeline Interface
    /// </summary>
    [Guid("78530B74-61F9-11D2-8CAD-00A024580902")]
    public class IAMTimeline : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given, with no check.
        /// </summary>
        public IAMTimeline(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimeline(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimeline(nativePtr);
            }
            return null;
        }
    }
}
