/*
 * Wraps the native interface that reports the filter graph's version, exposing only pointer-based
 * construction and no cached values.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IGraphVersion interface provides the filter graph object's version.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868ab-0ad4-11ce-b03a-0020af0ba770")]
    public class IGraphVersion : SharpGen.Runtime.ComObject
    {
        public IGraphVersion(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IGraphVersion(System.IntPtr nativePtr)
        {
            // A zero pointer gives null, and otherwise each cast creates a new wrapper object.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IGraphVersion(nativePtr);
        }
    }
}
