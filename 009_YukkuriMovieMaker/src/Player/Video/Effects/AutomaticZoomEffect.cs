/*
 * Fits an item to the screen by rescaling its zoom. Update takes the incoming draw description and
 * measures how far the item's transformed image reaches from its draw point. It then multiplies
 * Zoom by the largest factor that keeps those extents inside the screen less the animated margins.
 * It adds no image effect of its own and only returns a modified draw description. An item whose
 * draw point already lies outside the margin box gets a zero zoom instead.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class AutomaticZoomEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.AutomaticZoomEffect item;
    /// <summary>
    /// Used only to measure the local bounds of the incoming image in Update.
    /// </summary>
    private readonly ID2D1DeviceContext deviceContext;

    public AutomaticZoomEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.AutomaticZoomEffect item) : base(devices)
    {
        this.item = item;
        deviceContext = devices.DeviceContext;
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        return null!;
    }

    protected override void setInput(ID2D1Image input)
    {
    }

    protected override void ClearEffectChain()
    {
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;

        //上下左右
        var minY = -effectDescription.ScreenSize.Height / 2d + item.AutomaticZoomMarginTop.GetValue(frame, length, fps);
        // The margin box is centred on the origin: the top margin narrows it at both top and
        // bottom, and the left margin at both sides. Example: a height of 1080 with a top margin
        // of 40 gives a Y range of -500 to 500.
        var maxY = effectDescription.ScreenSize.Height / 2d - item.AutomaticZoomMarginTop.GetValue(frame, length, fps);
        var minX = -effectDescription.ScreenSize.Width / 2d + item.AutomaticZoomMarginLeft.GetValue(frame, length, fps);
        var maxX = effectDescription.ScreenSize.Width / 2d - item.AutomaticZoomMarginLeft.GetValue(frame, length, fps);

        if (effectDescription.DrawDescription.Draw.X < minX
            || effectDescription.DrawDescription.Draw.X > maxX
            || effectDescription.DrawDescription.Draw.Y < minY
            || effectDescription.DrawDescription.Draw.Y > maxY)
        {
            // When the draw point is outside the box, the zoom becomes zero so the item is not
            // shown, and no scale is computed.
            return effectDescription.DrawDescription with { Zoom = Vector2.Zero };
        }

        var bounds = deviceContext.GetImageLocalBounds(input);

        var m = effectDescription.DrawDescription.Invert ? -1 : 1;
        // The item's own zoom and mirror are applied about its centre point: Invert makes the X
        // scale negative. The Z rotation is given in degrees and turned into radians, or skipped
        // with IgnoreRotation. The extents below are therefore in screen pixels relative to the
        // draw point.
        var mat = Matrix3x2.CreateScale(effectDescription.DrawDescription.Zoom.X * m, effectDescription.DrawDescription.Zoom.Y, effectDescription.DrawDescription.CenterPoint)
                  * Matrix3x2.CreateRotation(item.IgnoreRotation ? 0f : (float)(-effectDescription.DrawDescription.Rotation.Z / 180d * Math.PI));

        // All four corners are transformed because rotation can bring any corner to an extreme.
        // Left and top are normally negative, right and bottom positive, which the sign checks
        // below rely on.
        var left = new Vector2[] { new(bounds.Left, bounds.Top), new(bounds.Right, bounds.Top), new(bounds.Left, bounds.Bottom), new(bounds.Right, bounds.Bottom) }.Select(v => Vector2.Transform(v, mat).X).Min();
        var right = new Vector2[] { new(bounds.Left, bounds.Top), new(bounds.Right, bounds.Top), new(bounds.Left, bounds.Bottom), new(bounds.Right, bounds.Bottom) }.Select(v => Vector2.Transform(v, mat).X).Max();
        var top = new Vector2[] { new(bounds.Left, bounds.Top), new(bounds.Right, bounds.Top), new(bounds.Left, bounds.Bottom), new(bounds.Right, bounds.Bottom) }.Select(v => Vector2.Transform(v, mat).Y).Min();
        var bottom = new Vector2[] { new(bounds.Left, bounds.Top), new(bounds.Right, bounds.Top), new(bounds.Left, bounds.Bottom), new(bounds.Right, bounds.Bottom) }.Select(v => Vector2.Transform(v, mat).Y).Max();

        //最大倍率

        var maxScale = 1d;
        // Starting at 1 caps the result at no enlargement; the UpOnly flag lifts that cap.
        if (item.AutomaticZoomMode.HasFlag(AutomaticZoomMode.UpOnly))
        {
            maxScale = double.MaxValue;
        }

        if (item.AutomaticZoomTarget.HasFlag(AutomaticZoomTarget.WidthOnly))
        {
            double maxWidthScale = maxScale;
            if (right > 0)
            {
                // Each side gives the factor that brings that edge exactly to the margin. Example:
                // screen width 1920, no margin, draw X 0 and right 480 give 960 / 480 = 2. Left
                // -480 gives (-960 - 0) / -480 = 2.
                maxWidthScale = Math.Min((maxX - effectDescription.DrawDescription.Draw.X) / right, maxWidthScale);
            }
            if (left < 0)
            {
                maxWidthScale = Math.Min((minX - effectDescription.DrawDescription.Draw.X) / left, maxWidthScale);
            }
            // Unless DownOnly is set, the factor for this axis is held at 1 or more, so the item
            // is not shrunk.
            if (!item.AutomaticZoomMode.HasFlag(AutomaticZoomMode.DownOnly)) maxWidthScale = Math.Max(maxWidthScale, 1);
            maxScale = Math.Min(maxWidthScale, maxScale);
        }
        // Same rule as for width, using the top and bottom extents against the vertical margin
        // box.
        if (item.AutomaticZoomTarget.HasFlag(AutomaticZoomTarget.HeightOnly))
        {
            double maxHeightScale = maxScale;
            if (top < 0)
            {
                maxHeightScale = Math.Min((minY - effectDescription.DrawDescription.Draw.Y) / top, maxHeightScale);
            }
            if (bottom > 0)
            {
                maxHeightScale = Math.Min((maxY - effectDescription.DrawDescription.Draw.Y) / bottom, maxHeightScale);
            }
            if (!item.AutomaticZoomMode.HasFlag(AutomaticZoomMode.DownOnly)) maxHeightScale = Math.Max(maxHeightScale, 1);
            maxScale = Math.Min(maxHeightScale, maxScale);
        }
        // If no target axis limited an unbounded scale, MaxValue would be useless as a multiplier,
        // so the zoom is kept as it is.
        if (maxScale == double.MaxValue) maxScale = 1;
        // A single factor scales both axes, so the item keeps its proportions.
        return effectDescription.DrawDescription with { Zoom = effectDescription.DrawDescription.Zoom * (float)maxScale };
    }
}
