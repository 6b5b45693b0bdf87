using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimecodeGenerator Interface
    /// </summary>
    [Guid("9B496CE0-811B-11cf-8C77-00AA006B6814")]
    public partial class IAMTimecodeGenerator : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; no null check happens here.
        /// </summary>
        public IAMTimecodeGenerator(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimecodeGenerator(System.IntPtr nativePtr)
        {
            // A zero pointer produces null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimecodeGenerator(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets VITCLine
        /// </summary>
        public int VITCLine { get => GetVITCLine();}
        
        /// <summary>
        /// Gets/Sets Timecode
        /// </summary>
        public TimecodeSample Timecode { get => GetTimecode(); set => SetTimecode(ref value); }
    }
}
