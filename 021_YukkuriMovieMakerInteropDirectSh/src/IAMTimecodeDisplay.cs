using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimecodeDisplay Interface
    /// </summary>
    [Guid("9B496CE2-811B-11cf-8C77-00AA006B6814")]
    public partial class IAMTimecodeDisplay : ComObject
    {
        /// <summary>
        /// Wraps the pointer with no validation.
        /// </summary>
        public IAMTimecodeDisplay(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimecodeDisplay(System.IntPtr nativePtr)
        {
            // Zero becomes null instead of an unusable wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimecodeDisplay(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets TCDisplayEnable
        /// </summary>
        public int TCDisplayEnable { get => GetTCDisplayEnable(); set => SetTCDisplayEnable(value); }
    }
}
