using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineSplittable Interface
    /// </summary>
    [Guid("A0F840A0-D590-11d2-8D55-00A0C9441E20")]
    public class IAMTimelineSplittable : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given.
        /// </summary>
        public IAMTimelineSplittable(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineSplittable(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineSplittable(nativePtr);
            }
            return null;
        }
    }
}
