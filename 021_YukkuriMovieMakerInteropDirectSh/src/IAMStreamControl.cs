using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMStreamControl Interface
    /// </summary>
    [Guid("36b73881-c2c8-11cf-8b46-00805f6cef60")]
    public partial class IAMStreamControl : ComObject
    {
        /// <summary>
        /// Wraps the pointer without checking it.
        /// </summary>
        public IAMStreamControl(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMStreamControl(System.IntPtr nativePtr)
        {
            // A zero pointer yields null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMStreamControl(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets Info
        /// </summary>
        public AmStreamInfo Info { get => GetInfo();}
    }
}
