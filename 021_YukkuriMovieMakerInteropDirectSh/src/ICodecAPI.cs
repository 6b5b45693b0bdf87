using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// ICodecAPI Interface
    /// </summary>
    [Guid("901db4c7-31ce-41a2-85dc-8fa0bf41b8da")]
    public class ICodecAPI : ComObject
    {
        /// <summary>
        /// Wraps the pointer as given, with no check.
        /// </summary>
        public ICodecAPI(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator ICodecAPI(System.IntPtr nativePtr)
        {
            // A zero pointer gives null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new ICodecAPI(nativePtr);
            }
            return null;
        }
    }
}
