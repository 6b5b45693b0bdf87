using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaPosition" /></c> interface provides methods for reporting and altering the current position of an object that manages time, such as a <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IFilterGraph" /></c> object.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868b2-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaPosition : IDispatch
    {
        /// <summary>
        /// Derives from the IDispatch wrapper. Unlike IMediaSeeking, its times are doubles rather
        /// than longs.
        /// </summary>
        public IMediaPosition(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaPosition(System.IntPtr nativePtr)
        {
            // A zero pointer returns null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaPosition(nativePtr);
        }

        /// <summary>
        /// Each property below is a separate native call, so reading several of them does not give
        /// one consistent snapshot while the graph runs.
        /// </summary>
        public double Duration => GetDuration();

        public double CurrentPosition => GetCurrentPosition();

        public double StopTime => GetStopTime();

        public double PrerollTime => GetPrerollTime();

        public double Rate => GetRate();
    }
}
