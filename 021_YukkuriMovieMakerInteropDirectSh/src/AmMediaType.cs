/*
 * Mirrors a media type description between a managed struct and its sequential native layout,
 * __Native, for DirectShow interop calls. __MarshalTo fills a native copy before a call,
 * __MarshalFrom rebuilds the managed fields from one afterwards, and __MarshalFree runs once
 * native code no longer uses that copy. Most fields copy across unchanged; only Unk changes form,
 * between a managed COM wrapper and a raw interface pointer.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct AmMediaType
{
    public Guid Majortype;
    public Guid Subtype;
    public RawBool FixedSizeSamples;
    public RawBool TemporalCompression;
    public uint SampleSize;
    public Guid Formattype;
    /// <summary>
    /// Managed wrapper for the interface pointer held in __Native.Unk; null stands for a zero
    /// pointer.
    /// </summary>
    public IUnknown Unk;
    public uint Format;
    /// <summary>
    /// Raw pointer copied as is in both directions; these methods neither read nor free the memory
    /// behind it.
    /// </summary>
    public IntPtr PbFormat;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public Guid Majortype;
        public Guid Subtype;
        public RawBool FixedSizeSamples;
        public RawBool TemporalCompression;
        public uint SampleSize;
        public Guid Formattype;
        public IntPtr Unk;
        public uint Format;
        public IntPtr PbFormat;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        // Keeps the Unk object reachable up to this point, so the pointer __MarshalTo took from it
        // stays backed while native code uses the native copy.
        GC.KeepAlive(Unk);
    }
    internal void __MarshalFrom(ref __Native @ref)
    {
        Majortype = @ref.Majortype;
        Subtype = @ref.Subtype;
        FixedSizeSamples = @ref.FixedSizeSamples;
        TemporalCompression = @ref.TemporalCompression;
        SampleSize = @ref.SampleSize;
        Formattype = @ref.Formattype;
        // A zero pointer maps to null; any other value is wrapped in a new ComObject.
        Unk = (@ref.Unk != IntPtr.Zero) ? new SharpGen.Runtime.ComObject(@ref.Unk) : null;
        Format = @ref.Format;
        PbFormat = @ref.PbFormat;
    }
    internal void __MarshalTo(ref __Native @ref)
    {
        @ref.Majortype = Majortype;
        @ref.Subtype = Subtype;
        @ref.FixedSizeSamples = FixedSizeSamples;
        @ref.TemporalCompression = TemporalCompression;
        @ref.SampleSize = SampleSize;
        @ref.Formattype = Formattype;
        @ref.Unk = MarshallingHelpers.ToCallbackPtr<SharpGen.Runtime.IUnknown>(Unk);
        @ref.Format = Format;
        @ref.PbFormat = PbFormat;
    }
}
