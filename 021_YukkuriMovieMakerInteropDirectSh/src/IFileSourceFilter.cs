/*
 * Wraps the native file source filter interface for managed code and exposes only construction
 * from a raw pointer, with no members of its own.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>IFileSourceFilter controls the loading of a file by a source filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868a6-0ad4-11ce-b03a-0020af0ba770")]
    public class IFileSourceFilter : SharpGen.Runtime.ComObject
    {
        public IFileSourceFilter(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFileSourceFilter(System.IntPtr nativePtr)
        {
            // Zero maps to null rather than to an empty wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFileSourceFilter(nativePtr);
        }
    }
}
