using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IVideoEncoder Interface.
/// </summary>
[Guid("02997C3B-8E1B-460e-9270-545E0DE9563E")]
public class IVideoEncoder : IEncoderAPI {
    /// <summary>
    /// Initializes a new instance of the <see cref="IVideoEncoder"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IVideoEncoder( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; members come from IEncoderAPI through the base class.
    /// </summary>
    public static explicit operator IVideoEncoder( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IVideoEncoder( nativePtr );
#pragma warning restore 1591
}
