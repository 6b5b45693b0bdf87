using System;
using System.Diagnostics.CodeAnalysis;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IQualProp Interface.
/// </summary>
public partial class IQualProp : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IQualProp"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IQualProp( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null; the class has no Guid attribute, unlike most of its siblings.
    /// </summary>
    public static explicit operator IQualProp( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IQualProp( nativePtr );

    /// <summary>
    /// Each statistic is a fresh native call, so values read one after another can come from
    /// different moments of playback.
    /// </summary>
    public int FramesDroppedInRenderer => GetFramesDroppedInRenderer();

    public int FramesDrawn => GetFramesDrawn();

    public int AvgFrameRate => GetAvgFrameRate();

    public int Jitter => GetJitter();

    public int AvgSyncOffset => GetAvgSyncOffset();

    public int DevSyncOffset => GetDevSyncOffset();
#pragma warning restore 1591
}
