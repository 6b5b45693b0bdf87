/*
 * Renders the get-up transition: one picture stays flat as the background and the other is turned
 * in 3D about an edge of the screen, with perspective, on top of it. Update derives a tilt from
 * the eased rate and builds the pivot, rotation and perspective matrices for the chosen edge. It
 * passes them with the turning picture to GetUpResources and records the background plus the
 * turned picture into a command list. The list is rebuilt only when rate, target or edge change.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Get-up: the target picture turns about one screen edge (Base) like a panel standing up.
    /// Target After stands up from lying flat (90°) to upright over the outgoing picture; Target
    /// Before falls from upright to flat, uncovering the incoming picture.
    /// </summary>
    class GetUpTransitionSource : ITransitionSource
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly GetUpTransitionParameter item;
        readonly DisposeCollector disposer = new();
        readonly GetUpResources resources;

        ID2D1CommandList? commandList;
        /// <summary>
        /// Values from the last build, compared in Update to decide whether the cached list can be
        /// reused.
        /// </summary>
        float rate;
        TransitionTarget target;
        GetUpBaseLine baseLine;

        public ID2D1Image Output => commandList!;

        public GetUpTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, GetUpTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
            resources = new GetUpResources(devices);
            disposer.Collect(resources);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            var screen = desc.ScreenSize;
            // The tilt below turns this into an angle, e.g. rate 0.25 with target After gives (1 −
            // 0.25)·π/2 ≈ 1.18 rad (67.5°), and with target Before gives 22.5°.
            var rate = (float)Easing.GetValue(item.EasingType, item.EasingMode, f / (float)l);
            var target = item.Target;
            var baseLine = item.Base;
            if (commandList is not null && this.rate == rate && this.target == target && this.baseLine == baseLine)
                return;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            // Lying flat is 90°, upright is 0°.
            var tilt = (target == TransitionTarget.After ? 1 - rate : rate) * MathF.PI / 2;
            // Half sizes put the pivot on the chosen edge when the screen centre is the origin,
            // e.g. (0, 540) for the bottom edge of a 1920×1080 screen.
            var w = screen.Width / 2f;
            var h = screen.Height / 2f;
            var pivot = baseLine switch
            {
                GetUpBaseLine.Top => new Vector3(0, -h, 0),
                GetUpBaseLine.Bottom => new Vector3(0, h, 0),
                GetUpBaseLine.Left => new Vector3(-w, 0, 0),
                _ => new Vector3(w, 0, 0),
            };
            // Top and bottom turn about the X axis, left and right about the Y axis; the sign per
            // edge sets which way that panel leans.
            var rotation = baseLine switch
            {
                GetUpBaseLine.Top => Matrix4x4.CreateRotationX(tilt),
                GetUpBaseLine.Bottom => Matrix4x4.CreateRotationX(-tilt),
                GetUpBaseLine.Left => Matrix4x4.CreateRotationY(-tilt),
                _ => Matrix4x4.CreateRotationY(tilt),
            };
            // Perspective seen from a camera at twice the screen height in front of the picture.
            var perspective = Matrix4x4.Identity;
            // With a 1080-pixel height M34 is −1/2160, so points further along Z are scaled by
            // depth; Math.Max keeps the divisor at least 1 when the height is zero.
            perspective.M34 = -1f / Math.Max(1, screen.Height * 2);
            resources.SetInput(target == TransitionTarget.After ? after : before);
            // System.Numerics uses row vectors, so this reads left to right: move the pivot to the
            // origin, rotate, move back, then apply perspective.
            resources.Transform(Matrix4x4.CreateTranslation(-pivot) * rotation * Matrix4x4.CreateTranslation(pivot) * perspective);

            var dc = devices.DeviceContext;
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            // The picture that does not turn is drawn flat first, as the background.
            dc.DrawImage(target == TransitionTarget.After ? before : after);
            // At exactly 90° the panel is edge-on, so it is not drawn.
            if (tilt < MathF.PI / 2)
                dc.DrawImage(resources.Output);
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            this.rate = rate;
            this.target = target;
            this.baseLine = baseLine;
        }

        public void Dispose()
        {
            // The input is detached before the collector disposes the resources.
            resources.SetInput(null!);
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
