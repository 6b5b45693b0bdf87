/*
 * Converts a record pairing a format id with an AmMediaType. The media type's native layout is
 * embedded inline, and its marshaling is delegated to AmMediaType's own methods.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct SCompFmt0
{
    public int FormatId;
    public AmMediaType MediaType;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public int FormatId;
        public AmMediaType.__Native MediaType;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        // Lets the nested media type keep its Unk alive; FormatId needs no release.
        MediaType.__MarshalFree(ref @ref.MediaType);
    }
    internal void __MarshalFrom(ref __Native @ref)
    {
        FormatId = @ref.FormatId;
        MediaType.__MarshalFrom(ref @ref.MediaType);
    }
    internal void __MarshalTo(ref __Native @ref)
    {
        @ref.FormatId = FormatId;
        MediaType.__MarshalTo(ref @ref.MediaType);
    }
}
