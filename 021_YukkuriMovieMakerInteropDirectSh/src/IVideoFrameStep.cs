using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IVideoFrameStep Interface.
/// </summary>
[Guid("e46a9787-2b71-444d-a4b5-1fab7b708d6a")]
public class IVideoFrameStep : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IVideoFrameStep"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IVideoFrameStep( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator IVideoFrameStep( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IVideoFrameStep( nativePtr );
#pragma warning restore 1591
}
