using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IFilterGraph2 interface extends <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IGraphBuilder" /></c> with further methods for building and reconnecting filter graphs.</p>
    /// <p>With IFilterGraph2 you can add a source filter by moniker in addition to file name.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("36b73882-c2c8-11cf-8b46-00805f6cef60")]
    public class IFilterGraph2 : IGraphBuilder
    {
        /// <summary>
        /// Derives from the IGraphBuilder wrapper, so it is accepted wherever IGraphBuilder or
        /// IFilterGraph is expected.
        /// </summary>
        public IFilterGraph2(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterGraph2(System.IntPtr nativePtr)
        {
            // Zero returns null rather than a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterGraph2(nativePtr);
        }
    }
}
