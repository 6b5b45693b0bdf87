/*
 * Wraps the native compositor transform interface and exposes eight read-only geometry values,
 * four for the output rectangle and four for the source rectangle, each fetched through its
 * matching Get method.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IDxtCompositor interface is implemented by the compositor transform filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("BB44391E-6ABD-422f-9E2E-385C9DFF51FC")]
    public partial class IDxtCompositor : SharpGen.Runtime.CppObject
    {
        public IDxtCompositor(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDxtCompositor(System.IntPtr nativePtr)
        {
            // Zero maps to null, and any other pointer gets a fresh wrapper, so two casts of one
            // pointer give two distinct objects.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDxtCompositor(nativePtr);
        }

        public int OffsetX => GetOffsetX();

        public int OffsetY => GetOffsetY();

        public int Width => GetWidth();

        public int Height => GetHeight();

        public int SrcOffsetX => GetSrcOffsetX();

        public int SrcOffsetY => GetSrcOffsetY();

        public int SrcWidth => GetSrcWidth();

        public int SrcHeight => GetSrcHeight();
    }
}
