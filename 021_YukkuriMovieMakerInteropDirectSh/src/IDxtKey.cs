using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>This interface allows applications to set the key type, key color, luminance, hue and similarity for the DirectX keying transform filter.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("3255de56-38fb-4901-b980-94b438010d7b")]
    public partial class IDxtKey : SharpGen.Runtime.CppObject
    {
        /// <summary>
        /// Derives from CppObject, not ComObject, unlike the enumerator and graph wrappers.
        /// </summary>
        public IDxtKey(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDxtKey(System.IntPtr nativePtr)
        {
            // A zero pointer yields null rather than a wrapper.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDxtKey(nativePtr);
        }

        /// <summary>
        /// Each key property performs its own native call on every read. Nothing is cached.
        /// </summary>
        public int KeyType => GetKeyType();

        public int Hue => GetHue();

        public int Luminance => GetLuminance();

        public int Rgb => GetRgb();

        public int Similarity => GetSimilarity();

        /// <summary>
        /// Invert is returned as a RawBool, the native boolean form, rather than as a .NET bool.
        /// </summary>
        public SharpGen.Runtime.RawBool Invert => GetInvert();
    }
}
