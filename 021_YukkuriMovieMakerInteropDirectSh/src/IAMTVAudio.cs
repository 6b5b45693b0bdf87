using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTVAudio Interface
    /// </summary>
    [Guid("83EC1C30-23D1-11d1-99E6-00A0C9560266")]
    public partial class IAMTVAudio : ComObject
    {
        /// <summary>
        /// Wraps the pointer with no validation.
        /// </summary>
        public IAMTVAudio(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTVAudio(System.IntPtr nativePtr)
        {
            // A zero pointer produces null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTVAudio(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets HardwareSupportedTVAudioModes
        /// </summary>
        public int HardwareSupportedTVAudioModes { get => GetHardwareSupportedTVAudioModes();}
        
        /// <summary>
        /// Gets AvailableTVAudioModes
        /// </summary>
        public int AvailableTVAudioModes { get => GetAvailableTVAudioModes();}
        
        /// <summary>
        /// Gets TVAudioMode
        /// </summary>
        public int TVAudioMode { get => GetTVAudioMode();}
    }
}
