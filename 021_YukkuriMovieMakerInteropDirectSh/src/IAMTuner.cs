using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTuner Interface
    /// </summary>
    [Guid("211A8761-03AC-11d1-8D13-00AA00BD8339")]
    public partial class IAMTuner : ComObject
    {
        /// <summary>
        /// Also the base of the TV tuner wrapper, which passes its pointer up unchanged.
        /// </summary>
        public IAMTuner(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTuner(System.IntPtr nativePtr)
        {
            // Zero gives null; other pointers are wrapped without a type check.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTuner(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets CountryCode
        /// </summary>
        public int CountryCode { get => GetCountryCode();}
        
        /// <summary>
        /// Gets TuningSpace
        /// </summary>
        public int TuningSpace { get => GetTuningSpace();}
        
        /// <summary>
        /// Gets Mode
        /// </summary>
        public AMTunerModeType Mode { get => GetMode();}
        
        /// <summary>
        /// Gets AvailableModes
        /// </summary>
        public int AvailableModes { get => GetAvailableModes();}
    }
}
