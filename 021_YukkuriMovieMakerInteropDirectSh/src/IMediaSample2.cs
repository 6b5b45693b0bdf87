using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Gets and sets extended information about how a media sample's buffer is formatted.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("36b73884-c2c8-11cf-8b46-00805f6cef60")]
    public class IMediaSample2 : IMediaSample
    {
        /// <summary>
        /// Derives from the IMediaSample wrapper, so all of its members apply.
        /// </summary>
        public IMediaSample2(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaSample2(System.IntPtr nativePtr)
        {
            // Zero returns null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaSample2(nativePtr);
        }
    }
}
