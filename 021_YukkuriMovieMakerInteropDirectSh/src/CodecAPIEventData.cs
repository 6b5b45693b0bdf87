/*
 * Converts an event record of a GUID, a length and three reserved ints between managed form and
 * the sequential native layout used in interop calls. The reserved ints move as one 12-byte block
 * copy.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct CodecAPIEventData
{
    public Guid Guid;
    public int DataLength;
    internal int[] _Reserved;
    public int[] Reserved
    {
        // Allocates three zeroed ints on first read, so both marshal methods always have an
        // element 0 to pin.
        get => _Reserved ??= new int[3];
        set => _Reserved = value;
    }

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public Guid Guid;
        public int DataLength;
        public int Reserved;
        public int __Reserved1;
        public int __Reserved2;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
    }
    internal unsafe void __MarshalFrom(ref __Native @ref)
    {
        Guid = @ref.Guid;
        DataLength = @ref.DataLength;
        // Pins Reserved[0] and the first native reserved field, then copies 3 * 4 = 12 bytes,
        // covering Reserved, __Reserved1 and __Reserved2, which sit back to back in the sequential
        // layout.
        fixed (void* __to = &Reserved[0], __from = &@ref.Reserved) MemoryHelpers.CopyMemory(__to, __from, 3 * 4);
    }
    internal unsafe void __MarshalTo(ref __Native @ref)
    {
        @ref.Guid = Guid;
        @ref.DataLength = DataLength;
        fixed (void* __from = &Reserved[0], __to = &@ref.Reserved) MemoryHelpers.CopyMemory(__to, __from, 3 * 4);
    }
}
