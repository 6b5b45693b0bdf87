/*
 * Adds one more level to the graph wrapper chain, deriving from IFilterGraph2 and through it from
 * IGraphBuilder and IFilterGraph, with no members of its own.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    [System.Runtime.InteropServices.GuidAttribute("aaf38154-b80b-422f-91e6-b66467509a07")]
    public class IFilterGraph3 : IFilterGraph2
    {
        public IFilterGraph3(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterGraph3(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterGraph3(nativePtr);
        }
    }
}
