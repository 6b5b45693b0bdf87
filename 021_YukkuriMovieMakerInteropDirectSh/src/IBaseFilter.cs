using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IBaseFilter Interface
    /// </summary>
    [Guid("56a86895-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IBaseFilter : IMediaFilter
    {
        /// <summary>
        /// Derives from the media-filter wrapper; the pointer goes up unchanged.
        /// </summary>
        public IBaseFilter(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IBaseFilter(System.IntPtr nativePtr)
        {
            // Zero maps to null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IBaseFilter(nativePtr);
            }
            return null;
        }
    }
}
