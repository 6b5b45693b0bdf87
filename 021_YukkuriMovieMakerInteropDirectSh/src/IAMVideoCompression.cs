using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMVideoCompression Interface
    /// </summary>
    [Guid("C6E13343-30AC-11d0-A18C-00A0C9118956")]
    public partial class IAMVideoCompression : ComObject
    {
        /// <summary>
        /// Stores the pointer without validation.
        /// </summary>
        public IAMVideoCompression(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMVideoCompression(System.IntPtr nativePtr)
        {
            // A zero pointer produces null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMVideoCompression(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets KeyFrameRate
        /// </summary>
        public int KeyFrameRate { get => GetKeyFrameRate();}
        
        /// <summary>
        /// Gets PFramesPerKeyFrame
        /// </summary>
        public int PFramesPerKeyFrame { get => GetPFramesPerKeyFrame();}
        
        /// <summary>
        /// Gets Quality
        /// </summary>
        public double Quality { get => GetQuality();}
        
        /// <summary>
        /// Gets WindowSize
        /// </summary>
        public ulong WindowSize { get => GetWindowSize();}
    }
}
