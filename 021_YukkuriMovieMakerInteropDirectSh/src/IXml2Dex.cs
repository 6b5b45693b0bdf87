using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IXml2Dex Interface.
/// </summary>
[Guid("18C628ED-962A-11D2-8D08-00A0C9441E20")]
public class IXml2Dex : IDispatch {
    /// <summary>
    /// Initializes a new instance of the <see cref="IXml2Dex"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IXml2Dex( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator IXml2Dex( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IXml2Dex( nativePtr );
#pragma warning restore 1591
}
