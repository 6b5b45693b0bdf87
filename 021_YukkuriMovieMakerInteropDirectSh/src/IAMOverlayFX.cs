using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMOverlayFX Interface
    /// </summary>
    [Guid("62fae250-7e65-4460-bfc9-6398b322073c")]
    public partial class IAMOverlayFX : ComObject
    {
        /// <summary>
        /// The pointer is wrapped without validation; use the explicit cast when it may be zero.
        /// </summary>
        public IAMOverlayFX(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMOverlayFX(System.IntPtr nativePtr)
        {
            // A zero pointer gives null instead of an unusable wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMOverlayFX(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets OverlayFX
        /// </summary>
        public int OverlayFX { get => GetOverlayFX(); set => SetOverlayFX(value); }
    }
}
