using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaSeeking" /></c> interface provides methods for trick play and seeking (rate and position adjustment) in media files. The Filter Graph Manager and most source filters implement this interface.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("36b73880-c2c8-11cf-8b46-00805f6cef60")]
    public partial class IMediaSeeking : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the pointer as given, and zero is not rejected.
        /// </summary>
        public IMediaSeeking(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        /// <summary>
        /// Zero becomes null, so callers can test for seeking support with a null check.
        /// </summary>
        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaSeeking(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaSeeking(nativePtr);
        }

        public int Capabilities => GetCapabilities();

        public System.Guid TimeFormatW => GetTimeFormatW();

        /// <summary>
        /// Positions here are longs in the active time format, unlike the double seconds of
        /// IMediaPosition. Each read is a separate native call.
        /// </summary>
        public long Duration => GetDuration();

        public long StopPosition => GetStopPosition();

        public long CurrentPosition => GetCurrentPosition();

        /// <summary>
        /// The setter goes straight to the native call, and the value is not stored on the managed
        /// side.
        /// </summary>
        public double Rate
        {
            get => GetRate();
            set => SetRate(value);
        }

        public long Preroll => GetPreroll();
    }
}
