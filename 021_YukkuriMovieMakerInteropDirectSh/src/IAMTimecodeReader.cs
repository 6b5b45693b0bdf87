using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimecodeReader Interface
    /// </summary>
    [Guid("9B496CE1-811B-11cf-8C77-00AA006B6814")]
    public partial class IAMTimecodeReader : ComObject
    {
        /// <summary>
        /// Stores the pointer without checking it.
        /// </summary>
        public IAMTimecodeReader(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimecodeReader(System.IntPtr nativePtr)
        {
            // Zero gives null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimecodeReader(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets VITCLine
        /// </summary>
        public int VITCLine { get => GetVITCLine();}
        
        /// <summary>
        /// Gets Timecode
        /// </summary>
        public TimecodeSample Timecode { get => GetTimecode();}
    }
}
