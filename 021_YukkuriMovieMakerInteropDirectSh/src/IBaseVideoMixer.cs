using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IBaseVideoMixer Interface
    /// </summary>
    public partial class IBaseVideoMixer : ComObject
    {
        /// <summary>
        /// This class carries no interface GUID attribute, unlike its neighbours; the pointer is
        /// wrapped without a check.
        /// </summary>
        public IBaseVideoMixer(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IBaseVideoMixer(System.IntPtr nativePtr)
        {
            // A zero pointer gives null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IBaseVideoMixer(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets LeadPin
        /// </summary>
        public int LeadPin { get => GetLeadPin(); set => SetLeadPin(value); }
        
        /// <summary>
        /// Gets InputPinCount
        /// </summary>
        public int InputPinCount { get => GetInputPinCount();}
        
        /// <summary>
        /// Gets IsUsingClock
        /// </summary>
        public int IsUsingClock { get => IsUsingClock_();}
        
        /// <summary>
        /// Gets/Sets ClockPeriod
        /// </summary>
        public int ClockPeriod { get => GetClockPeriod(); set => SetClockPeriod(value); }
    }
}
