using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineGroup Interface
    /// </summary>
    [Guid("9EED4F00-B8A6-11d2-8023-00C0DF10D434")]
    public partial class IAMTimelineGroup : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected here.
        /// </summary>
        public IAMTimelineGroup(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineGroup(System.IntPtr nativePtr)
        {
            // A zero pointer produces null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineGroup(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets Timeline
        /// </summary>
        public IAMTimeline Timeline { get => GetTimeline(); set => SetTimeline(value); }
        
        /// <summary>
        /// Gets/Sets MediaType
        /// </summary>
        public AmMediaType MediaType { get => GetMediaType(); set => SetMediaType(ref value); }
        
        /// <summary>
        /// Gets/Sets OutputBuffering
        /// </summary>
        public int OutputBuffering { get => GetOutputBuffering(); set => SetOutputBuffering(value); }
    }
}
