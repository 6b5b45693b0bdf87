/*
 * Wraps the native graph configuration interface and adds only construction from a raw pointer,
 * with zero mapping to null through the explicit cast.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    [System.Runtime.InteropServices.GuidAttribute("03A1EB8E-32BF-4245-8502-114D08A9CB88")]
    public class IGraphConfig : SharpGen.Runtime.ComObject
    {
        public IGraphConfig(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IGraphConfig(System.IntPtr nativePtr)
        {
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IGraphConfig(nativePtr);
        }
    }
}
