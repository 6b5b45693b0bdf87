using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IQueueCommand Interface.
/// </summary>
[Guid("56a868b7-0ad4-11ce-b03a-0020af0ba770")]
public class IQueueCommand : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IQueueCommand"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IQueueCommand( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped without checking which
    /// interface it is.
    /// </summary>
    public static explicit operator IQueueCommand( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IQueueCommand( nativePtr );
#pragma warning restore 1591
}
