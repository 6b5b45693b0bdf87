using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// Provides methods for manipulating a video playback window.
/// </summary>
[Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770")]
public partial class IVideoWindow : IDispatch {
    /// <summary>
    /// Initializes a new instance of the <see cref="IVideoWindow"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IVideoWindow( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null, so check the cast result before any window call.
    /// </summary>
    public static explicit operator IVideoWindow( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IVideoWindow( nativePtr );

    /// <summary>
    /// Flag-like values stay plain ints and are not mapped to enums or bools, so callers compare
    /// against the native constants.
    /// </summary>
    public int WindowStyle => GetWindowStyle();

    public int WindowStyleEx => GetWindowStyleEx();

    public int AutoShow => GetAutoShow();

    public int WindowState => GetWindowState();

    public int BackgroundPalette => GetBackgroundPalette();

    public int Visible => GetVisible();

    /// <summary>
    /// Each position or size read is its own native call, so a window moved between reads can give
    /// a mixed rectangle.
    /// </summary>
    public int Left => GetLeft();

    public int Width => GetWidth();

    public int Top => GetTop();

    public int Height => GetHeight();

    /// <summary>
    /// Window handles come back as raw nint values; this wrapper does not own them or release them.
    /// </summary>
    public nint Owner => GetOwner();

    public nint MessageDrain => GetMessageDrain();

    public int BorderColor => GetBorderColor();

    public int FullScreenMode => GetFullScreenMode();

    /// <summary>
    /// Returned as an int rather than a bool, matching the other flag properties.
    /// </summary>
    public int IsCursorHidden => IsCursorHidden_();
#pragma warning restore 1591
}
