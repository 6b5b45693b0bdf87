using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMSetErrorLog Interface
    /// </summary>
    [Guid("963566DA-BE21-4eaf-88E9-35704F8F52A1")]
    public partial class IAMSetErrorLog : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected here.
        /// </summary>
        public IAMSetErrorLog(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMSetErrorLog(System.IntPtr nativePtr)
        {
            // Zero maps to null so an absent interface reads as null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMSetErrorLog(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets ErrorLog
        /// </summary>
        public IAMErrorLog ErrorLog { get => GetErrorLog();}
    }
}
