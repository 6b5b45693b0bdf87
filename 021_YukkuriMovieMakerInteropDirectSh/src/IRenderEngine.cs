using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;

/// <summary>
/// IRenderEngine Interface.
/// </summary>
[Guid("6BEE3A81-66C9-11d2-918F-00C0DF10D434")]
public partial class IRenderEngine : ComObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="IRenderEngine"/> class.
    /// </summary>
    /// <param name="nativePtr">The native pointer to initialize the instance with.</param>
    public IRenderEngine( nint nativePtr ) : base( nativePtr ) { }

#pragma warning disable 1591
    /// <summary>
    /// A zero pointer yields null, so check the cast result before touching the timeline or graph.
    /// </summary>
    public static explicit operator IRenderEngine( nint nativePtr ) => nativePtr == IntPtr.Zero
        ? null
        : new IRenderEngine( nativePtr );

    /// <summary>
    /// The getter and setter each make a native call, and every read returns a new wrapper for the
    /// current timeline.
    /// </summary>
    public IAMTimeline TimelineObject {
        get => GetTimelineObject();
        set => SetTimelineObject( value );
    }
    /// <summary>
    /// Same pattern as TimelineObject: each read calls native code and wraps what comes back.
    /// </summary>
    public IGraphBuilder FilterGraph {
        get => GetFilterGraph();
        set => SetFilterGraph( value );
    }
#pragma warning restore 1591
}
