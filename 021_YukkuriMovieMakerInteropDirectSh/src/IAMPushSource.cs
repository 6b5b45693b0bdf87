using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMPushSource Interface
    /// </summary>
    [Guid("F185FE76-E64E-11d2-B76E-00C04FB6BD3D")]
    public partial class IAMPushSource : IAMLatency
    {
        /// <summary>
        /// Derives from the latency wrapper, so its latency property is available on this type as
        /// well.
        /// </summary>
        public IAMPushSource(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMPushSource(System.IntPtr nativePtr)
        {
            // Zero yields null; any other pointer is wrapped without a type check.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMPushSource(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets PushSourceFlags
        /// </summary>
        public uint PushSourceFlags { get => GetPushSourceFlags(); set => SetPushSourceFlags(value); }
        
        /// <summary>
        /// Gets/Sets StreamOffset
        /// </summary>
        public long StreamOffset { get => GetStreamOffset(); set => SetStreamOffset(value); }
        
        /// <summary>
        /// Gets/Sets MaxStreamOffset
        /// </summary>
        public long MaxStreamOffset { get => GetMaxStreamOffset(); set => SetMaxStreamOffset(value); }
    }
}
