using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaControl" /></c> interface provides a set of methods that affect the state of the media streams being presented. Run, pause, stop, and query state from a filter graph using <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IMediaControl" /></c>.  Also, contains the methods <c>FilterCollection</c> and <c>RegFilterCollection</c>, which will return the filter collections if the Filter Graph Manager was created or marshaled in the current apartment.  Otherwise, it returns <c>E_NOINTERFACE</c>.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("56a868b1-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IMediaControl : IDispatch
    {
        /// <summary>
        /// Derives from the IDispatch wrapper. The pointer is taken unchecked.
        /// </summary>
        public IMediaControl(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IMediaControl(System.IntPtr nativePtr)
        {
            // A zero pointer returns null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IMediaControl(nativePtr);
        }

        /// <summary>
        /// <p>Retrieves a collection of the filters within the filter graph.</p>
        /// </summary>
        public IDispatch FilterCollection => GetFilterCollection();

        /// <summary>
        /// <p>Retrieves a collection of both instantiated and uninstantiated filters.</p>
        /// </summary>
        public IDispatch RegFilterCollection => GetRegFilterCollection();
    }
}
