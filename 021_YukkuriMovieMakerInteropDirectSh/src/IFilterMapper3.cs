using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Extends <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IFilterMapper2" /></c> with access to the system device enumerator.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("b79bb0b1-33c1-11d1-abe1-00a0c905f375")]
    public partial class IFilterMapper3 : IFilterMapper2
    {
        /// <summary>
        /// Inherits from the IFilterMapper2 wrapper. The pointer is not validated.
        /// </summary>
        public IFilterMapper3(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IFilterMapper3(System.IntPtr nativePtr)
        {
            // Zero yields null.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IFilterMapper3(nativePtr);
        }

        /// <summary>
        /// <p>Returns the device enumerator.</p>
        /// </summary>
        public ICreateDevEnum ICreateDevEnum => GetICreateDevEnum();
    }
}
