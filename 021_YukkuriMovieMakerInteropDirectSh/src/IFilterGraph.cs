using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The IFilterGraph interface enumerates filters and adds and removes filters. Note that <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IFilterGraph" /></c> does not include the ability to render or control streaming. These functions belong to <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IGraphBuilder" /></c> and <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaControl" /></c> respectively.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a8689f-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IFilterGraph : SharpGen.Runtime.ComObject
    {
        /// <summary>
        /// Base wrapper of the graph hierarchy: IGraphBuilder, IFilterGraph2 and IFilterGraph3
        /// derive from it in turn. The pointer is taken unchecked.
        /// </summary>
        public IFilterGraph(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterGraph(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null, so a graph that failed to be created surfaces as null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterGraph(nativePtr);
        }
    }
}
