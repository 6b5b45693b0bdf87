using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IMediaFilter interface controls the state of a filter object.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a86899-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaFilter : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Wraps the filter pointer with no zero check.
        /// </summary>
        public IMediaFilter(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaFilter(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaFilter(nativePtr);
        }

        /// <summary>
        /// <p>Allows applications to set a clock that the object can use to determine the current time.</p>
        /// </summary>
        public YukkuriMovieMaker.Interop.DirectShow.IReferenceClock SyncSource
        {
            // Each read calls the native getter, so it may return a new wrapper instance each
            // time.
            get => GetSyncSource();
            // The value passes straight to the native setter. The wrapper keeps no reference to
            // the clock.
            set => SetSyncSource(value);
        }
    }
}
