using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMStats Interface
    /// </summary>
    [Guid("bc9bcf80-dcd2-11d2-abf6-00a0c905f375")]
    public partial class IAMStats : IDispatch
    {
        /// <summary>
        /// Derives from the dispatch wrapper and passes the pointer up unchanged.
        /// </summary>
        public IAMStats(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMStats(System.IntPtr nativePtr)
        {
            // Zero becomes null; other pointers are wrapped as given.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMStats(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets Count
        /// </summary>
        public int Count { get => GetCount();}
    }
}
