using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMGraphStreams Interface
    /// </summary>
    [Guid("632105FA-072E-11d3-8AF9-00C04FB6BD3D")]
    public class IAMGraphStreams : ComObject
    {
        /// <summary>
        /// Wraps the given native pointer without checking it, so a zero pointer yields a wrapper
        /// whose calls reach no object; the explicit cast below is the null-aware path.
        /// </summary>
        public IAMGraphStreams(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMGraphStreams(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null rather than to a wrapper, so callers casting an optional
            // out-pointer get a plain null check.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMGraphStreams(nativePtr);
            }
            return null;
        }
    }
}
