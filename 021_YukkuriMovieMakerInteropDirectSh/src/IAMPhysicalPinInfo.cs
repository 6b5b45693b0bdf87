using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMPhysicalPinInfo Interface
    /// </summary>
    [Guid("F938C991-3029-11cf-8C44-00AA006B6814")]
    public class IAMPhysicalPinInfo : ComObject
    {
        /// <summary>
        /// Stores the pointer with no check that it is non-zero.
        /// </summary>
        public IAMPhysicalPinInfo(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMPhysicalPinInfo(System.IntPtr nativePtr)
        {
            // Zero maps to null, so callers can test for the interface with a null check.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMPhysicalPinInfo(nativePtr);
            }
            return null;
        }
    }
    
    /// <summary>
    /// IAMPluginControl Interface
    /// </summary>
    [Guid("0e26a181-f40c-4635-8786-976284b52981")]
    public class IAMPluginControl : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; passing zero still builds an object.
        /// </summary>
        public IAMPluginControl(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMPluginControl(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer rather than a wrapper around nothing.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMPluginControl(nativePtr);
            }
            return null;
        }
    }
}
