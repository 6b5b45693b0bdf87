using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// Callback Interface.
/// </summary>
[Guid("0579154A-2B53-4994-B0D0-E773148EFF85")]
public class ISampleGrabberCB : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="ISampleGrabberCB"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public ISampleGrabberCB( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; otherwise the pointer is wrapped as given.
    /// </summary>
    public static explicit operator ISampleGrabberCB( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new ISampleGrabberCB( nativePtr );
#pragma warning restore 1591
}
