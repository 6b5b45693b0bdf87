using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// ISmartRenderEngine Interface.
/// </summary>
[Guid("F03FA8CE-879A-4d59-9B2C-26BB1CF83461")]
public class ISmartRenderEngine : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="ISmartRenderEngine"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public ISmartRenderEngine( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator ISmartRenderEngine( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new ISmartRenderEngine( nativePtr );
#pragma warning restore 1591
}
