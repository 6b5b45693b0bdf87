using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IDeferredCommand Interface
    /// </summary>
    [Guid("56a868b8-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IDeferredCommand : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected here.
        /// </summary>
        public IDeferredCommand(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IDeferredCommand(System.IntPtr nativePtr)
        {
            // Zero maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IDeferredCommand(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets HResult
        /// </summary>
        public SharpGen.Runtime.Result HResult { get => GetHResult();}
    }
}
