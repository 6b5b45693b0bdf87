using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAsyncReader Interface
    /// </summary>
    [Guid("56a868aa-0ad4-11ce-b03a-0020af0ba770")]
    public class IAsyncReader : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IAsyncReader(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAsyncReader(System.IntPtr nativePtr)
        {
            // A zero pointer produces null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAsyncReader(nativePtr);
            }
            return null;
        }
    }
}
