using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineTransable Interface
    /// </summary>
    [Guid("378FA386-622E-11d2-8CAD-00A024580902")]
    public class IAMTimelineTransable : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; no null check here.
        /// </summary>
        public IAMTimelineTransable(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineTransable(System.IntPtr nativePtr)
        {
            // Zero maps to null so callers can test for the interface.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineTransable(nativePtr);
            }
            return null;
        }
    }
}
