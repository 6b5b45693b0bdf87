using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IDecimateVideoImage Interface
    /// </summary>
    [Guid("2e5ea3e0-e924-11d2-b6da-00a0c995e8df")]
    public class IDecimateVideoImage : ComObject
    {
        /// <summary>
        /// Stores the pointer with no validation.
        /// </summary>
        public IDecimateVideoImage(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IDecimateVideoImage(System.IntPtr nativePtr)
        {
            // A zero pointer produces null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IDecimateVideoImage(nativePtr);
            }
            return null;
        }
    }
}
