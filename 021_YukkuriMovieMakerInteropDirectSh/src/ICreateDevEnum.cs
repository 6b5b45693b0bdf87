using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// ICreateDevEnum Interface
    /// </summary>
    [Guid("29840822-5B84-11D0-BD3B-00A0C911CE86")]
    public class ICreateDevEnum : ComObject
    {
        /// <summary>
        /// Wraps the pointer without checking it.
        /// </summary>
        public ICreateDevEnum(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator ICreateDevEnum(System.IntPtr nativePtr)
        {
            // Zero gives null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new ICreateDevEnum(nativePtr);
            }
            return null;
        }
    }
}
