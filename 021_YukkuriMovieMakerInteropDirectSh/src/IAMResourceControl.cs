using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMResourceControl Interface
    /// </summary>
    [Guid("8389d2d0-77d7-11d1-abe6-00a0c905f375")]
    public class IAMResourceControl : ComObject
    {
        /// <summary>
        /// Wraps the given pointer with no validation.
        /// </summary>
        public IAMResourceControl(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMResourceControl(System.IntPtr nativePtr)
        {
            // A zero pointer produces null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMResourceControl(nativePtr);
            }
            return null;
        }
    }
}
