using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IReferenceClockTimerControl Interface.
/// </summary>
[Guid("ebec459c-2eca-4d42-a8af-30df557614b8")]
public partial class IReferenceClockTimerControl : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IReferenceClockTimerControl"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IReferenceClockTimerControl( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; the pointer is otherwise wrapped without a query for this
    /// interface.
    /// </summary>
    public static explicit operator IReferenceClockTimerControl( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IReferenceClockTimerControl( nativePtr );

    /// <summary>
    /// Both accessors go straight to native calls, so setting and then reading back can return a
    /// value adjusted by the native side.
    /// </summary>
    public long DefaultTimerResolution {
        get => GetDefaultTimerResolution();
        set => SetDefaultTimerResolution( value );
    }
#pragma warning restore 1591
}
