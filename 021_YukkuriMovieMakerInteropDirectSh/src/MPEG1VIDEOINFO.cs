using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
/// <summary>
/// Video header followed by the start of a variable-length sequence header; only the first byte
/// lives in this struct.
/// </summary>
public struct Mpeg1videoinfo
{
    public Videoinfoheader Hdr;
    public int StartTimeCode;
    public int SequenceHeader;
    internal byte[] _BSequenceHeader;
    public byte[] BSequenceHeader
    {
        // One byte, matching the single inline byte in the native form.
        get => _BSequenceHeader ??= new byte[1];
        set => _BSequenceHeader = value;
    }

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public Videoinfoheader Hdr;
        public int StartTimeCode;
        public int SequenceHeader;
        public byte BSequenceHeader;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
    }
    internal unsafe void __MarshalFrom(ref __Native @ref)
    {
        Hdr = @ref.Hdr;
        StartTimeCode = @ref.StartTimeCode;
        SequenceHeader = @ref.SequenceHeader;
        // Copies exactly one byte; any sequence header bytes past the first sit beyond this struct
        // and are not marshalled here.
        fixed (void* __to = &BSequenceHeader[0], __from = &@ref.BSequenceHeader) MemoryHelpers.CopyMemory(__to, __from, 1);
    }
    internal unsafe void __MarshalTo(ref __Native @ref)
    {
        @ref.Hdr = Hdr;
        @ref.StartTimeCode = StartTimeCode;
        @ref.SequenceHeader = SequenceHeader;
        fixed (void* __from = &BSequenceHeader[0], __to = &@ref.BSequenceHeader) MemoryHelpers.CopyMemory(__to, __from, 1);
    }
}
