using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IAMTVAudioNotification Interface
    /// </summary>
    [Guid("83EC1C33-23D1-11d1-99E6-00A0C9560266")]
    public class IAMTVAudioNotification : ComObject
    {
        /// <summary>
        /// Wraps the given pointer without checking that it is non-zero; use the explicit cast
        /// below when the pointer may be zero.
        /// </summary>
        public IAMTVAudioNotification(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTVAudioNotification(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null, so an absent notification interface is seen as null
            // rather than as a wrapper whose calls would reach no object.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTVAudioNotification(nativePtr);
            }
            return null;
        }
    }
    
    /// <summary>
    /// IAMTVTuner Interface
    /// </summary>
    [Guid("211A8766-03AC-11d1-8D13-00AA00BD8339")]
    public partial class IAMTVTuner : IAMTuner
    {
        /// <summary>
        /// Derives from the tuner wrapper, so the base tuner properties are also reachable on this
        /// type; the pointer goes to the base unchanged.
        /// </summary>
        public IAMTVTuner(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IAMTVTuner(System.IntPtr nativePtr)
        {
            // Zero becomes null; any other pointer is wrapped without a type check.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IAMTVTuner(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets AvailableTVFormats
        /// </summary>
        public int AvailableTVFormats { get => GetAvailableTVFormats();}
        
        /// <summary>
        /// Gets TVFormat
        /// </summary>
        public int TVFormat { get => GetTVFormat();}
        
        /// <summary>
        /// Gets NumInputConnections
        /// </summary>
        public int NumInputConnections { get => GetNumInputConnections();}
        
        /// <summary>
        /// Gets ConnectInput
        /// </summary>
        public int ConnectInput { get => GetConnectInput();}
        
        /// <summary>
        /// Gets VideoFrequency
        /// </summary>
        public int VideoFrequency { get => GetVideoFrequency();}
        
        /// <summary>
        /// Gets AudioFrequency
        /// </summary>
        public int AudioFrequency { get => GetAudioFrequency();}
    }
}
