using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTunerNotification Interface
    /// </summary>
    [Guid("211A8760-03AC-11d1-8D13-00AA00BD8339")]
    public class IAMTunerNotification : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IAMTunerNotification(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTunerNotification(System.IntPtr nativePtr)
        {
            // Zero maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTunerNotification(nativePtr);
            }
            return null;
        }
    }
}
