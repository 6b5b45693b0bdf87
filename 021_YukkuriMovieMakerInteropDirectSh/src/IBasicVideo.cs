using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IBasicVideo Interface
    /// </summary>
    [Guid("56a868b5-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IBasicVideo : IDispatch
    {
        /// <summary>
        /// Also the base of the second basic-video wrapper, which passes its pointer up unchanged.
        /// </summary>
        public IBasicVideo(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IBasicVideo(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null instead of a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IBasicVideo(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets AvgTimePerFrame
        /// </summary>
        public double AvgTimePerFrame { get => GetAvgTimePerFrame();}
        
        /// <summary>
        /// Gets BitRate
        /// </summary>
        public int BitRate { get => GetBitRate();}
        
        /// <summary>
        /// Gets BitErrorRate
        /// </summary>
        public int BitErrorRate { get => GetBitErrorRate();}
        
        /// <summary>
        /// Gets VideoWidth
        /// </summary>
        public int VideoWidth { get => GetVideoWidth();}
        
        /// <summary>
        /// Gets VideoHeight
        /// </summary>
        public int VideoHeight { get => GetVideoHeight();}
        
        /// <summary>
        /// Gets SourceLeft
        /// </summary>
        public int SourceLeft { get => GetSourceLeft();}
        
        /// <summary>
        /// Gets SourceWidth
        /// </summary>
        public int SourceWidth { get => GetSourceWidth();}
        
        /// <summary>
        /// Gets SourceTop
        /// </summary>
        public int SourceTop { get => GetSourceTop();}
        
        /// <summary>
        /// Gets SourceHeight
        /// </summary>
        public int SourceHeight { get => GetSourceHeight();}
        
        /// <summary>
        /// Gets DestinationLeft
        /// </summary>
        public int DestinationLeft { get => GetDestinationLeft();}
        
        /// <summary>
        /// Gets DestinationWidth
        /// </summary>
        public int DestinationWidth { get => GetDestinationWidth();}
        
        /// <summary>
        /// Gets DestinationTop
        /// </summary>
        public int DestinationTop { get => GetDestinationTop();}
        
        /// <summary>
        /// Gets DestinationHeight
        /// </summary>
        public int DestinationHeight { get => GetDestinationHeight();}
        
        /// <summary>
        /// Checks if is using default Source
        /// </summary>
        public SharpGen.Runtime.Result IsUsingDefaultSource { get => IsUsingDefaultSource_();}
        
        /// <summary>
        /// Checks if is using default Destination
        /// </summary>
        public SharpGen.Runtime.Result IsUsingDefaultDestination { get => IsUsingDefaultDestination_();}
    }
    
    /// <summary>
    /// IBasicVideo2 Interface
    /// </summary>
    [Guid("329bb360-f6ea-11d1-9038-00a0c9697298")]
    public class IBasicVideo2 : IBasicVideo
    {
        /// <summary>
        /// Passes the pointer to the basic-video base, so all its properties are available here.
        /// </summary>
        public IBasicVideo2(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IBasicVideo2(System.IntPtr nativePtr)
        {
            // Zero yields null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IBasicVideo2(nativePtr);
            }
            return null;
        }
    }
}
