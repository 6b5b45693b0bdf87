using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IResize Interface.
/// </summary>
[Guid("4ada63a0-72d5-11d2-952a-0060081840bc")]
public partial class IResize : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IResize"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IResize( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null instead of a wrapper around nothing.
    /// </summary>
    public static explicit operator IResize( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IResize( nativePtr );

    /// <summary>
    /// Each read calls native code and builds a new AmMediaType value.
    /// </summary>
    public AmMediaType MediaType => GetMediaType();
#pragma warning restore 1591
}
