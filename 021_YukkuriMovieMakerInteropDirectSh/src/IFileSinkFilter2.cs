/*
 * Extends the file sink wrapper with a read-write Mode property that forwards each get to GetMode
 * and each set to SetMode, holding no copy of the value.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Controls the file mode of a custom mux (multiplexer) or file writer filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("00855B90-CE1B-11d0-BD4F-00A0C911CE86")]
    public partial class IFileSinkFilter2 : IFileSinkFilter
    {
        public IFileSinkFilter2(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFileSinkFilter2(System.IntPtr nativePtr)
        {
            // The cast returns the derived type, and zero still maps to null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFileSinkFilter2(nativePtr);
        }

        public int Mode
        {
            get => GetMode();
            set => SetMode(value);
        }
    }
}
