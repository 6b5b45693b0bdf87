using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IPinInfo Interface.
/// </summary>
[Guid("56a868bd-0ad4-11ce-b03a-0020af0ba770")]
public partial class IPinInfo : IDispatch {
    /// <summary>
    /// Initializes a new instance of the <see cref="IPinInfo"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IPinInfo( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer gives null; the wrapper takes the pointer as given, so it must already point
    /// at this interface.
    /// </summary>
    public static explicit operator IPinInfo( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IPinInfo( nativePtr );

    /// <summary>
    /// Each read calls into native code again and returns a new wrapper, so cache the value rather
    /// than reading it in a loop.
    /// </summary>
    public IUnknown Pin => GetPin();

    public IDispatch ConnectedTo => GetConnectedTo();

    public IDispatch ConnectionMediaType => GetConnectionMediaType();

    public IDispatch FilterInfo => GetFilterInfo();

    /// <summary>
    /// Kept as a plain int and not mapped to an enum, so callers compare against the native
    /// direction values themselves.
    /// </summary>
    public int Direction => GetDirection();

    public IDispatch MediaTypes => GetMediaTypes();
#pragma warning restore 1591
}
