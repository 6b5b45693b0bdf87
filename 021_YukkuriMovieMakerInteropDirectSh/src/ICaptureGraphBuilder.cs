using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// ICaptureGraphBuilder Interface
    /// </summary>
    [Guid("bf87b6e0-8c27-11d0-b3f0-00aa003761c5")]
    public partial class ICaptureGraphBuilder : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected here.
        /// </summary>
        public ICaptureGraphBuilder(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator ICaptureGraphBuilder(System.IntPtr nativePtr)
        {
            // A zero pointer produces null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new ICaptureGraphBuilder(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets Filtergraph
        /// </summary>
        public IGraphBuilder Filtergraph { get => GetFiltergraph(); set => SetFiltergraph(value); }
    }
    
    /// <summary>
    /// ICaptureGraphBuilder2 Interface
    /// </summary>
    [Guid("93E5A4E0-2D50-11d2-ABFA-00A0C9C6E38D")]
    public partial class ICaptureGraphBuilder2 : ComObject
    {
        /// <summary>
        /// A separate type from the first builder wrapper; the two share no base beyond the COM
        /// object class.
        /// </summary>
        public ICaptureGraphBuilder2(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator ICaptureGraphBuilder2(System.IntPtr nativePtr)
        {
            // Zero maps to null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new ICaptureGraphBuilder2(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets Filtergraph
        /// </summary>
        public IGraphBuilder Filtergraph { get => GetFiltergraph(); set => SetFiltergraph(value); }
    }
}
