using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IQualityControl Interface.
/// </summary>
[Guid("56a868a5-0ad4-11ce-b03a-0020af0ba770")]
public class IQualityControl : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IQualityControl"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IQualityControl( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; other values are wrapped directly, so they must already be of
    /// this interface.
    /// </summary>
    public static explicit operator IQualityControl( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IQualityControl( nativePtr );
#pragma warning restore 1591
}
