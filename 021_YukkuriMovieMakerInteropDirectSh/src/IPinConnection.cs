using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IPinConnection Interface.
/// </summary>
[Guid("4a9a62d3-27d4-403d-91e9-89f540e55534")]
public partial class IPinConnection : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IPinConnection"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IPinConnection( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer converts to null rather than to a wrapper around a null interface, so callers
    /// can test the result with a null check before making any native call.
    /// </summary>
    public static explicit operator IPinConnection( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IPinConnection( nativePtr );

    /// <summary>
    /// Exposes the raw Result instead of a bool, so a caller can tell success codes apart and no
    /// exception is thrown here for a failing code.
    /// </summary>
    public Result IsEndPin => IsEndPin_();
#pragma warning restore 1591
}
