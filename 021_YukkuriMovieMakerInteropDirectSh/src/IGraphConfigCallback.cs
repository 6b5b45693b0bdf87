/*
 * Wraps the native callback invoked during IGraphConfig reconfiguration, and the managed class
 * holds nothing but the pointer kept by its base.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Provides a callback method that is called during <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IGraphConfig" />::Reconfigure</c>.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("ade0fd60-d19d-11d2-abf6-00a0c905f375")]
    public class IGraphConfigCallback : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// The pointer is handed to the base class unchecked, so direct construction with zero does
        /// not yield null the way the cast does.
        /// </summary>
        public IGraphConfigCallback(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IGraphConfigCallback(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IGraphConfigCallback(nativePtr);
        }
    }
}
