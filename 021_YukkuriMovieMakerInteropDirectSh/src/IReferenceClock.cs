using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IReferenceClock Interface.
/// </summary>
[Guid("56a86897-0ad4-11ce-b03a-0020af0ba770")]
public partial class IReferenceClock : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IReferenceClock"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IReferenceClock( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null, so the cast result needs a null check before any clock read.
    /// </summary>
    public static explicit operator IReferenceClock( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IReferenceClock( nativePtr );

    /// <summary>
    /// Every read queries the clock again; two reads of Time may differ, so store one reading when
    /// several uses must agree.
    /// </summary>
    public long Time => GetTime();
#pragma warning restore 1591
}

/// <summary>
/// IReferenceClock2 Interface.
/// </summary>
[Guid("36b73885-c2c8-11cf-8b46-00805f6cef60")]
public class IReferenceClock2 : IReferenceClock {
    /// <summary>
    /// Initializes a new instance of the <see cref="IReferenceClock2"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IReferenceClock2( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// Inherits Time from IReferenceClock, so a zero pointer still yields null and every other
    /// pointer is wrapped directly.
    /// </summary>
    public static explicit operator IReferenceClock2( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IReferenceClock2( nativePtr );
#pragma warning restore 1591
}
