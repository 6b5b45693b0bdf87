using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IPropertySetter Interface.
/// </summary>
[Guid("AE9472BD-B0C3-11D2-8D24-00A0C9441E20")]
public class IPropertySetter : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IPropertySetter"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IPropertySetter( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null instead of a wrapper; otherwise the pointer is wrapped without a
    /// query for this interface.
    /// </summary>
    public static explicit operator IPropertySetter( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IPropertySetter( nativePtr );
#pragma warning restore 1591
}
