using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>The <c><see cref="YukkuriMovieMaker.Interop.DirectShow.IDxtAlphaSetter" /></c> interface sets the alpha and alpha ramp properties of the DirectX alpha setter transform filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("4EE9EAD9-DA4D-43d0-9383-06B90C08B12B")]
    public partial class IDxtAlphaSetter : SharpGen.Runtime.CppObject
    {
        /// <summary>
        /// Derives from CppObject rather than ComObject, unlike most wrappers here. Code that
        /// expects a ComObject cannot take this type.
        /// </summary>
        public IDxtAlphaSetter(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDxtAlphaSetter(System.IntPtr nativePtr)
        {
            // A zero pointer becomes null rather than a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDxtAlphaSetter(nativePtr);
        }

        /// <summary>
        /// Each read makes a fresh native call. Nothing is cached, so cache the value if it is read
        /// repeatedly.
        /// </summary>
        public int Alpha => GetAlpha();

        public double AlphaRamp => GetAlphaRamp();
    }
}
