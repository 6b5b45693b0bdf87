/*
 * Converts a pin registration record between managed form and a native layout. In the native
 * layout, the two strings Name and ConnectsToPin are pointers to unmanaged UTF-16 text.
 * __MarshalTo allocates both strings and __MarshalFree releases both. The flags and remaining
 * pointers pass through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct Regfilterpins
{
    public string Name;
    public RawBool Rendered;
    public RawBool Output;
    public RawBool Zero;
    public RawBool Many;
    /// <summary>
    /// Raw pointer copied as is; these methods do not read what it points to.
    /// </summary>
    public IntPtr ClsConnectsToFilter;
    public string ConnectsToPin;
    public uint MediaTypes;
    /// <summary>
    /// Raw pointer copied as is, along with MediaTypes; no data behind it is marshaled or freed
    /// here.
    /// </summary>
    public IntPtr MediaType;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        public IntPtr Name;
        public RawBool Rendered;
        public RawBool Output;
        public RawBool Zero;
        public RawBool Many;
        public IntPtr ClsConnectsToFilter;
        public IntPtr ConnectsToPin;
        public uint MediaTypes;
        public IntPtr MediaType;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        Marshal.FreeHGlobal(@ref.Name);
        // Frees the second string allocated in __MarshalTo; FreeHGlobal ignores the zero pointer
        // produced for a null string.
        Marshal.FreeHGlobal(@ref.ConnectsToPin);
    }
    internal void __MarshalFrom(ref __Native @ref)
    {
        Name = Marshal.PtrToStringUni(@ref.Name);
        Rendered = @ref.Rendered;
        Output = @ref.Output;
        Zero = @ref.Zero;
        Many = @ref.Many;
        ClsConnectsToFilter = @ref.ClsConnectsToFilter;
        ConnectsToPin = Marshal.PtrToStringUni(@ref.ConnectsToPin);
        MediaTypes = @ref.MediaTypes;
        MediaType = @ref.MediaType;
    }
    internal void __MarshalTo(ref __Native @ref)
    {
        @ref.Name = Marshal.StringToHGlobalUni(Name);
        @ref.Rendered = Rendered;
        @ref.Output = Output;
        @ref.Zero = Zero;
        @ref.Many = Many;
        @ref.ClsConnectsToFilter = ClsConnectsToFilter;
        // Allocates a separate unmanaged copy; together with Name this makes two allocations for
        // __MarshalFree to release.
        @ref.ConnectsToPin = Marshal.StringToHGlobalUni(ConnectsToPin);
        @ref.MediaTypes = MediaTypes;
        @ref.MediaType = MediaType;
    }
}
