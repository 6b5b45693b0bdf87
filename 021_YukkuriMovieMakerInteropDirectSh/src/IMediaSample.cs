using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IMediaSample interface describes a sample object that is passed between filters.</p>
    /// <p>Each <c>IMediaSample</c> object exposes a buffer and interface methods that provide information about the buffer. You can use methods on this interface to set and retrieve the time stamps associated with the sample, to determine the status of the sample, and to get a pointer to the sample's buffer.</p>
    /// <p>For more details, see the DirectShow documentation available in the Windows SDK.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a8689a-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaSample : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Base for IMediaSample2. The pointer is stored unchecked.
        /// </summary>
        public IMediaSample(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaSample(System.IntPtr nativePtr)
        {
            // A zero pointer yields null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaSample(nativePtr);
        }

        /// <summary>
        /// A raw buffer address. It is only meaningful while the sample is alive, and the wrapper
        /// does not track the buffer's lifetime.
        /// </summary>
        public nint Pointer
        {
            get
            {
                // The call's return status is not checked here, so on failure the out value is
                // returned as is.
                GetPointer(out var result);
                return result;
            }
        }

        public int Size => GetSize();

        /// <summary>
        /// Returned as a Result, not a bool, so inspect the status code instead of treating it as
        /// true or false. The same applies to IsPreroll and IsDiscontinuity.
        /// </summary>
        public SharpGen.Runtime.Result IsSyncPoint => IsSyncPoint_();

        public SharpGen.Runtime.Result IsPreroll => IsPreroll_();

        /// <summary>
        /// ActualDataLength is separate from Size. Size is read-only here, while ActualDataLength
        /// can be set.
        /// </summary>
        public int ActualDataLength
        {
            get => GetActualDataLength();
            set => SetActualDataLength(value);
        }

        public SharpGen.Runtime.Result IsDiscontinuity => IsDiscontinuity_();
    }
}
