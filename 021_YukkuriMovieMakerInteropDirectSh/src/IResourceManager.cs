using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IResourceManager Interface.
/// </summary>
[Guid("56a868ac-0ad4-11ce-b03a-0020af0ba770")]
public class IResourceManager : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IResourceManager"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IResourceManager( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; any other pointer is wrapped without a query.
    /// </summary>
    public static explicit operator IResourceManager( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IResourceManager( nativePtr );
#pragma warning restore 1591
}
