/*
 * Wraps the native media detector and exposes eight read-only values: filter, stream count,
 * current stream, stream type, length, media type, sample grabber and frame rate. Each property
 * calls its Get method on every read, so values are not cached and reflect the native object at
 * the moment of access.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IMediaDet interface provides methods and properties that applications can use to query media data.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("65BD0710-24D2-4ff7-9324-ED2E5D3ABAFA")]
    public partial class IMediaDet : SharpGen.Runtime.ComObject
    {
        public IMediaDet(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaDet(System.IntPtr nativePtr)
        {
            // Zero maps to null, and other pointers get a new wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaDet(nativePtr);
        }

        public SharpGen.Runtime.IUnknown Filter => GetFilter();

        public int OutputStreams => GetOutputStreams();

        public int CurrentStream => GetCurrentStream();

        public System.Guid StreamType => GetStreamType();

        public double StreamLength => GetStreamLength();

        public YukkuriMovieMaker.Interop.DirectShow.AmMediaType StreamMediaType => GetStreamMediaType();

        public YukkuriMovieMaker.Interop.DirectShow.ISampleGrabber SampleGrabber => GetSampleGrabber();

        public double FrameRate => GetFrameRate();
    }
}
