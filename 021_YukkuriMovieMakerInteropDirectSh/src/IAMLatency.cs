using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMLatency Interface
    /// </summary>
    [Guid("62EA93BA-EC62-11d2-B770-00C04FB6BD3D")]
    public partial class IAMLatency : ComObject
    {
        /// <summary>
        /// Also reached through the derived push-source wrapper, which passes its pointer up
        /// unchanged.
        /// </summary>
        public IAMLatency(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMLatency(System.IntPtr nativePtr)
        {
            // Returning null here keeps an absent interface distinguishable from a live one.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMLatency(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets Latency
        /// </summary>
        public long Latency { get => GetLatency();}
    }
}
