using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IVPManager Interface.
/// </summary>
[Guid("aac18c18-e186-46d2-825d-a1f8dc8e395a")]
public class IVPManager : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IVPManager"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IVPManager( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator IVPManager( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IVPManager( nativePtr );
#pragma warning restore 1591
}
