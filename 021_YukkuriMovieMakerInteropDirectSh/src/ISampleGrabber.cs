using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// ISampleGrabber Interface.
/// </summary>
[Guid("6B652FFF-11FE-4fce-92AD-0266B5D7C78F")]
public partial class ISampleGrabber : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="ISampleGrabber"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public ISampleGrabber( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null, so check the cast result before reading samples.
    /// </summary>
    public static explicit operator ISampleGrabber( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new ISampleGrabber( nativePtr );
    /// <summary>
    /// Each read asks the native grabber again, so two reads can return different samples.
    /// </summary>
    public IMediaSample CurrentSample => GetCurrentSample();
#pragma warning restore 1591
}
