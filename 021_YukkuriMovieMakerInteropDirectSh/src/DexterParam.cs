/*
 * Converts a named parameter record whose name travels as a pointer to a UTF-16 string in
 * unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct DexterParam
{
    public string Name;
    public int DispID;
    public int Values;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public IntPtr Name;
        public int DispID;
        public int Values;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        // Releases the buffer __MarshalTo allocated for Name, so each __MarshalTo needs one
        // matching __MarshalFree after native code is done with it.
        Marshal.FreeHGlobal(@ref.Name);
    }
    internal void __MarshalFrom(ref __Native @ref)
    {
        Name = Marshal.PtrToStringUni(@ref.Name);
        DispID = @ref.DispID;
        Values = @ref.Values;
    }
    internal void __MarshalTo(ref __Native @ref)
    {
        // Allocates a new unmanaged UTF-16 copy of Name; a null Name yields a zero pointer.
        @ref.Name = Marshal.StringToHGlobalUni(Name);
        @ref.DispID = DispID;
        @ref.Values = Values;
    }
}
