/*
 * Carries four int buffer settings in declaration order, so its memory layout matches native code
 * field for field.
 */
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AllocatorProperties
    {
        public int CBuffers;
        public int Buffer;
        public int Align;
        public int Prefix;
    }
}
