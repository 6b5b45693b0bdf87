using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>IDispatch provides access to an object's methods and properties.
    /// For IDispatch interface method descriptions and usage information, please see the documentation for IDispatch in the Windows SDK.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("00020400-0000-0000-C000-000000000046")]
    public partial class IDispatch : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// The wrapper takes the pointer as given and does no null check, so a zero pointer here
        /// yields a wrapper that fails on first use. Prefer the explicit cast for values that may
        /// be zero.
        /// </summary>
        public IDispatch(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDispatch(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null rather than to a wrapper, so callers can test the result
            // for null instead of catching a failed native call.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDispatch(nativePtr);
        }
        
        /// <summary>
        /// <p>Retrieves the number of type information interfaces that an object provides (either 0 or 1).</p>
        /// </summary>
        public uint TypeInfoCount => GetTypeInfoCount();
    }
}
