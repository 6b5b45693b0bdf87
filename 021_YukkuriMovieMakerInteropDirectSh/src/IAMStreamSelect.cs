using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMStreamSelect Interface
    /// </summary>
    [Guid("c1960960-17f5-11d1-abe1-00a0c905f375")]
    public class IAMStreamSelect : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IAMStreamSelect(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMStreamSelect(System.IntPtr nativePtr)
        {
            // Zero maps to null so callers can test for the interface.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMStreamSelect(nativePtr);
            }
            return null;
        }
    }
}
