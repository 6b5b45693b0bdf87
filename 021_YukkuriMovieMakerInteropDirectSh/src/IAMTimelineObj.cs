using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTimelineObj Interface
    /// </summary>
    [Guid("78530B77-61F9-11D2-8CAD-00A024580902")]
    public partial class IAMTimelineObj : ComObject
    {
        /// <summary>
        /// Stores the pointer with no validation.
        /// </summary>
        public IAMTimelineObj(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTimelineObj(System.IntPtr nativePtr)
        {
            // Zero becomes null instead of a wrapper around no object.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTimelineObj(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets PropertySetter
        /// </summary>
        public IPropertySetter PropertySetter { get => GetPropertySetter(); set => SetPropertySetter(value); }
        
        /// <summary>
        /// Gets/Sets SubObject
        /// </summary>
        public SharpGen.Runtime.IUnknown SubObject { get => GetSubObject(); set => SetSubObject(value); }
        
        /// <summary>
        /// Gets TimelineNoRef
        /// </summary>
        public IAMTimeline TimelineNoRef { get => GetTimelineNoRef();}
        
        /// <summary>
        /// Gets GroupIBelongTo
        /// </summary>
        public IAMTimelineGroup GroupIBelongTo { get => GetGroupIBelongTo();}
    }
}
