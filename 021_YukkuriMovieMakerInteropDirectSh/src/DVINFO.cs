/*
 * Moves a record of six int fields plus two reserved ints between a managed struct and its
 * sequential native layout. The six named ints copy one by one and the reserved pair moves as a
 * single 8-byte block. __MarshalFree has nothing to release because no field owns unmanaged
 * memory.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct Dvinfo
{
    public int DVAAuxSrc;
    public int DVAAuxCtl;
    public int DVAAuxSrc1;
    public int DVAAuxCtl1;
    public int DVVAuxSrc;
    public int DVVAuxCtl;
    internal int[] _DwDVReserved;
    public int[] DwDVReserved
    {
        // Creates a two-element array on first read, matching the two reserved native slots, so
        // index 0 can be pinned even if nothing was assigned.
        get => _DwDVReserved ??= new int[2];
        set => _DwDVReserved = value;
    }

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public int DVAAuxSrc;
        public int DVAAuxCtl;
        public int DVAAuxSrc1;
        public int DVAAuxCtl1;
        public int DVVAuxSrc;
        public int DVVAuxCtl;
        /// <summary>
        /// First of two contiguous reserved slots; the block copies start here and span 2 * 4 = 8
        /// bytes through __DwDVReserved1.
        /// </summary>
        public int DwDVReserved;
        public int __DwDVReserved1;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
    }
    internal unsafe void __MarshalFrom(ref __Native @ref)
    {
        DVAAuxSrc = @ref.DVAAuxSrc;
        DVAAuxCtl = @ref.DVAAuxCtl;
        DVAAuxSrc1 = @ref.DVAAuxSrc1;
        DVAAuxCtl1 = @ref.DVAAuxCtl1;
        DVVAuxSrc = @ref.DVVAuxSrc;
        DVVAuxCtl = @ref.DVVAuxCtl;
        fixed (void* __to = &DwDVReserved[0], __from = &@ref.DwDVReserved) MemoryHelpers.CopyMemory(__to, __from, 2 * 4);
    }
    internal unsafe void __MarshalTo(ref __Native @ref)
    {
        @ref.DVAAuxSrc = DVAAuxSrc;
        @ref.DVAAuxCtl = DVAAuxCtl;
        @ref.DVAAuxSrc1 = DVAAuxSrc1;
        @ref.DVAAuxCtl1 = DVAAuxCtl1;
        @ref.DVVAuxSrc = DVVAuxSrc;
        @ref.DVVAuxCtl = DVVAuxCtl;
        // Copies array elements 0 and 1 into DwDVReserved and __DwDVReserved1 in one step.
        fixed (void* __from = &DwDVReserved[0], __to = &@ref.DwDVReserved) MemoryHelpers.CopyMemory(__to, __from, 2 * 4);
    }
}
