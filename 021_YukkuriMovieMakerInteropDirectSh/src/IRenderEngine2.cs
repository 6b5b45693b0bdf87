using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IRenderEngine2 Interface.
/// </summary>
[Guid("6BEE3A82-66C9-11d2-918F-00C0DF10D434")]
public class IRenderEngine2 : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IRenderEngine2"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IRenderEngine2( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped directly.
    /// </summary>
    public static explicit operator IRenderEngine2( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IRenderEngine2( nativePtr );
#pragma warning restore 1591
}
