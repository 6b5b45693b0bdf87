/*
 * Converts a filter registration record, a class GUID plus a name, between managed form and a
 * native layout where the name is a pointer to unmanaged UTF-16 text.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct Regfilter
{
    public Guid Clsid;
    public string Name;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public Guid Clsid;
        public IntPtr Name;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        // Frees the copy of Name made by __MarshalTo; call it once per __MarshalTo, after native
        // use ends.
        Marshal.FreeHGlobal(@ref.Name);
    }
    internal void __MarshalFrom(ref __Native @ref)
    {
        Clsid = @ref.Clsid;
        Name = Marshal.PtrToStringUni(@ref.Name);
    }
    internal void __MarshalTo(ref __Native @ref)
    {
        @ref.Clsid = Clsid;
        @ref.Name = Marshal.StringToHGlobalUni(Name);
    }
}
