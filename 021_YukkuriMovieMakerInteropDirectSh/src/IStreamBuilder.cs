using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IStreamBuilder Interface.
/// </summary>
[Guid("56a868bf-0ad4-11ce-b03a-0020af0ba770")]
public class IStreamBuilder : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IStreamBuilder"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IStreamBuilder( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator IStreamBuilder( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IStreamBuilder( nativePtr );
#pragma warning restore 1591
}
