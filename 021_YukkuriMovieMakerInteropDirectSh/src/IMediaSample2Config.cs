/*
 * Wraps the native interface that hands out the Direct3D surface behind a media sample, exposed
 * through Surface as a plain IUnknown.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Retrieves the Direct3D surface that is associated with a media sample.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("68961E68-832B-41ea-BC91-63593F3E70E3")]
    public partial class IMediaSample2Config : SharpGen.Runtime.ComObject
    {
        public IMediaSample2Config(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaSample2Config(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaSample2Config(nativePtr);
        }

        /// <summary>
        /// Calls GetSurface on every read and stores nothing, and the result is typed only as
        /// IUnknown.
        /// </summary>
        public SharpGen.Runtime.IUnknown Surface => GetSurface();
    }
}
