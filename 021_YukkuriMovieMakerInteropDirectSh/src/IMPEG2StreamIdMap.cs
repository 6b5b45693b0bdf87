using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Maps MPEG-2 stream IDs to an output pin of the MPEG-2 demultiplexer filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D0E04C47-25B8-4369-925A-362A01D95444")]
    public class IMPEG2StreamIdMap : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Takes the pointer unchecked.
        /// </summary>
        public IMPEG2StreamIdMap(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMPEG2StreamIdMap(System.IntPtr nativePtr)
        {
            // Zero yields null, so a missing stream ID map surfaces as null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMPEG2StreamIdMap(nativePtr);
        }
    }
}
