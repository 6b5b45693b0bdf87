using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IRegisterServiceProvider Interface.
/// </summary>
[Guid("7B3A2F01-0751-48DD-B556-004785171C54")]
public class IRegisterServiceProvider : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IRegisterServiceProvider"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IRegisterServiceProvider( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null rather than a wrapper; any other value is wrapped directly.
    /// </summary>
    public static explicit operator IRegisterServiceProvider( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IRegisterServiceProvider( nativePtr );
#pragma warning restore 1591
}
