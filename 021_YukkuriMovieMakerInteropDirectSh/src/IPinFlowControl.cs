using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IPinFlowControl Interface.
/// </summary>
[Guid("c56e9858-dbf3-4f6b-8119-384af2060deb")]
public class IPinFlowControl : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IPinFlowControl"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IPinFlowControl( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer gives null instead of a wrapper; any other value is wrapped as is, with no
    /// check that the object supports this interface.
    /// </summary>
    public static explicit operator IPinFlowControl( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IPinFlowControl( nativePtr );
#pragma warning restore 1591
}
