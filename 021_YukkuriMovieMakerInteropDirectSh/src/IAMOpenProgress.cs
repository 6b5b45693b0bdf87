using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMOpenProgress Interface
    /// </summary>
    [Guid("8E1C39A1-DE53-11cf-AA63-0080C744528D")]
    public class IAMOpenProgress : ComObject
    {
        /// <summary>
        /// Takes the native pointer as is; no null or type check happens here.
        /// </summary>
        public IAMOpenProgress(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMOpenProgress(System.IntPtr nativePtr)
        {
            // Zero becomes null so a missing interface never turns into a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMOpenProgress(nativePtr);
            }
            return null;
        }
    }
}
