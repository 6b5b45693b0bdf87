using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// ISeekingPassThru Interface.
/// </summary>
[Guid("36b73883-c2c8-11cf-8b46-00805f6cef60")]
public class ISeekingPassThru : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="ISeekingPassThru"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public ISeekingPassThru( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator ISeekingPassThru( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new ISeekingPassThru( nativePtr );
#pragma warning restore 1591
}
