using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineTrans Interface
    /// </summary>
    [Guid("BCE0C265-622D-11d2-8CAD-00A024580902")]
    public class IAMTimelineTrans : ComObject
    {
        /// <summary>
        /// Wraps the pointer with no validation.
        /// </summary>
        public IAMTimelineTrans(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineTrans(System.IntPtr nativePtr)
        {
            // A zero pointer produces null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineTrans(nativePtr);
            }
            return null;
        }
    }
}
