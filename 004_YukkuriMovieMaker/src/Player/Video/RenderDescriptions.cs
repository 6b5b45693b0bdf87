using System.Collections.Immutable;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// What a source is drawn for: the screen size, the position in the timeline, the frame rate,
/// why it is drawn, and the scenes it can refer to.
/// </summary>
public class TimelineSourceDescription(System.Drawing.Size screenSize, FrameTime timelinePosition, FrameTime timelineDuration, int fps, TimelineSourceUsage usage, Guid sceneId, IEnumerable<ISceneInfo> scenes)
{
    public System.Drawing.Size ScreenSize { get; } = screenSize;
    public FrameTime TimelinePosition { get; } = timelinePosition;
    public FrameTime TimelineDuration { get; } = timelineDuration;
    public int FPS { get; } = fps;
    public TimelineSourceUsage Usage { get; } = usage;
    public Guid SceneId { get; } = sceneId;
    public IEnumerable<ISceneInfo> Scenes { get; } = scenes;

    protected TimelineSourceDescription(TimelineSourceDescription other)
        : this(other.ScreenSize, other.TimelinePosition, other.TimelineDuration, other.FPS, other.Usage, other.SceneId, other.Scenes)
    {
    }
}

/// <summary>
/// A <see cref="TimelineSourceDescription"/> seen from one item: the frame within the item, the
/// item's length and its layer.
/// </summary>
public class TimelineItemSourceDescription : TimelineSourceDescription
{
    public FrameTime ItemPosition { get; }
    public FrameTime ItemDuration { get; }
    public int Layer { get; }

    public TimelineItemSourceDescription(TimelineSourceDescription timeline, int itemFrame, int itemLength, int layer) : base(timeline)
    {
        ItemPosition = new FrameTime(itemFrame, timeline.FPS);
        ItemDuration = new FrameTime(itemLength, timeline.FPS);
        Layer = layer;
    }

    protected TimelineItemSourceDescription(TimelineItemSourceDescription other) : base(other)
    {
        ItemPosition = other.ItemPosition;
        ItemDuration = other.ItemDuration;
        Layer = other.Layer;
    }
}

/// <summary>
/// What a video effect gets in <see cref="IVideoEffectProcessor.Update"/>: the item's description,
/// how the item is drawn so far, and its place among the inputs and groups.
/// </summary>
public class EffectDescription(TimelineItemSourceDescription item, DrawDescription drawDescription, int inputIndex, int inputCount, int groupIndex, int groupCount) : TimelineItemSourceDescription(item)
{
    public DrawDescription DrawDescription { get; } = drawDescription;
    public int InputIndex { get; } = inputIndex;
    public int InputCount { get; } = inputCount;
    public int GroupIndex { get; } = groupIndex;
    public int GroupCount { get; } = groupCount;
}

/// <summary>
/// Where and how an item is drawn: position, centre, zoom, rotation (degrees), camera,
/// interpolation of zooming, opacity, inversion, and the controllers shown in the preview.
/// </summary>
public record DrawDescription(
    Vector3 Draw,
    Vector2 CenterPoint,
    Vector2 Zoom,
    Vector3 Rotation,
    Matrix4x4 Camera,
    InterpolationMode ZoomInterpolationMode,
    double Opacity,
    bool Invert,
    IImmutableList<VideoEffectController> Controllers)
{
    /// <summary>How the item turns to face the camera; null when no billboard effect applies.</summary>
    public BillboardMode? Billboard { get; init; }

    /// <summary>The drawing position on the screen plane (X and Y of <see cref="Draw"/>).</summary>
    public Vector2 DrawPoint => new(Draw.X, Draw.Y);

    /// <summary>Distance of the eye from the screen plane set by the camera's field of view; infinity is orthographic.</summary>
    public float PerspectiveDistance { get; init; } = 1000f;

    /// <summary>How the field of view was applied: moving the eye (Perspective) or keeping it at the base distance.</summary>
    public CameraFovMode FovMode { get; init; } = CameraFovMode.Perspective;
}

/// <summary>Handles shown on the preview for a source, joined as <see cref="Connection"/> says.</summary>
public class VideoController(IEnumerable<ControllerPoint> points, VideoControllerPointConnection connection = VideoControllerPointConnection.None)
{
    public ControllerPoint[] Points { get; } = points.ToArray();
    public VideoControllerPointConnection Connection { get; init; } = connection;
}

/// <summary>Handles that belong to one video effect.</summary>
public class VideoEffectController(IVideoEffect owner, IEnumerable<ControllerPoint> points, VideoControllerPointConnection connection = VideoControllerPointConnection.None) : VideoController(points, connection)
{
    public IVideoEffect Owner { get; } = owner;
}

/// <summary>One handle on the preview, in the item's local coordinates, with what dragging or wheeling it does.</summary>
public class ControllerPoint(Vector3 point, Action<ControlPointDragEventArgs>? onDrag = null)
{
    public Vector3 Point { get; } = point;
    public VideoControllerPointShape Shape { get; init; } = VideoControllerPointShape.Circle;
    public bool IsSelected { get; init; }
    public Action<ControlPointDragEventArgs>? OnDrag { get; init; } = onDrag;
    public Action<ControllPointDragStartEventArgs>? OnDragStart { get; init; }
    public Action<ControllPointDragEndEventArgs>? OnDragEnd { get; init; }
    public Action<ControllerPointMouseWheelEventArgs>? OnMouseWheel { get; init; }

    /// <summary>The handle's position on screen: zoomed, rotated (Z, degrees) and moved as the item is drawn.</summary>
    public Vector3 GetWorldPosition(DrawDescription desc)
    {
        var local = new Vector3(Point.X * desc.Zoom.X, Point.Y * desc.Zoom.Y, Point.Z);
        var rotation = Matrix4x4.CreateRotationZ(desc.Rotation.Z * MathF.PI / 180);
        return Vector3.Transform(local, rotation) + desc.Draw;
    }
}

/// <summary>A drag of a <see cref="ControllerPoint"/>: how far it moved since the last event, in the item's coordinates.</summary>
public class ControllerPointDragEventArgs(Vector3 delta) : EventArgs
{
    public Vector3 Delta { get; } = delta;
    public System.Windows.Input.ModifierKeys ModifierKeys { get; init; }
}
