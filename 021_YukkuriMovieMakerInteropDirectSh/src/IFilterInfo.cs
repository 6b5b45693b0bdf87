using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Contains the information needed to display a filter. It is created by the Filter Graph Manager during the <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaControl" /></c>  <c>FilterCollection</c> method. Its interface is implemented by applications involved in accessing and displaying filter graphs.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868ba-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IFilterInfo : IDispatch
    {
        /// <summary>
        /// Derives from the IDispatch wrapper, so TypeInfoCount is available on it. The pointer is
        /// not checked for zero.
        /// </summary>
        public IFilterInfo(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterInfo(System.IntPtr nativePtr)
        {
            // Returns null for a zero pointer instead of wrapping it.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterInfo(nativePtr);
        }

        /// <summary>
        /// <p>Retrieves the filter's <c>IUnknown</c> interface.</p>
        /// </summary>
        public SharpGen.Runtime.IUnknown Filter => GetFilter();

        /// <summary>
        /// <p>Retrieves a collection of the filter's pins.</p>
        /// </summary>
        public IDispatch Pins => GetPins();

        /// <summary>
        /// <p>Set to 0 if filter not found and -1 for true. Indicates whether the specified filter is for reading a file.</p>
        /// </summary>
        public int IsFileSource => GetIsFileSource_();
    }
}
