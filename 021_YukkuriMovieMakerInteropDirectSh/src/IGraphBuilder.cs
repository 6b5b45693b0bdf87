using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IGraphBuilder" /></c> interface allows you to build and manage a filter graph.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868a9-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IGraphBuilder : IFilterGraph
    {
        /// <summary>
        /// Derives from the IFilterGraph wrapper and is the base of IFilterGraph2. The pointer is
        /// taken unchecked.
        /// </summary>
        public IGraphBuilder(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IGraphBuilder(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IGraphBuilder(nativePtr);
        }
    }
}
