/*
 * Renders the push transition: both pictures move along one vector, the outgoing one from its
 * place off the screen and the incoming one from off the screen into place. Update turns the
 * animated Angle into the shortest shift along that angle that carries a picture fully past a
 * screen edge. It scales that shift by the eased rate and records both draws into a cached command
 * list, rebuilt only when the shift or the rate change.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Push: the incoming picture pushes the outgoing one off the screen in the direction of Angle
    /// (the same edge-to-edge shift as SlideTransitionSource, with both pictures moving).
    /// </summary>
    class PushTransitionSource : ITransitionSource
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly PushTransitionParameter item;
        readonly DisposeCollector disposer = new();

        ID2D1CommandList? commandList;
        Vector2 delta;
        float rate;

        public ID2D1Image Output => commandList!;

        public PushTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, PushTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            var screenSize = desc.ScreenSize;

            var rate = (float)Easing.GetValue(item.EasingType, item.EasingMode, f / (float)l);
            var angle = (float)item.Angle.GetValue(f, l, fps) / 180f * MathF.PI;
            // C# % keeps the sign of the dividend, so negative angles are moved into 0–2π, e.g.
            // −90° becomes 3π/2 (270°).
            angle %= MathF.PI * 2;
            if (angle < 0)
                angle += MathF.PI * 2;

            // Angle of the screen diagonal, which splits the circle into sectors whose shift
            // reaches a left/right edge (full width) or a top/bottom edge (full height). For
            // 1920×1080, sa ≈ 0.512 rad (≈29.4°), so 0° gives (1920, 0) and 45° gives (1080/tan
            // 45°, 1080) = (1080, 1080).
            var sa = MathF.Atan(screenSize.Height / (float)screenSize.Width);
            var delta = angle < sa ? new Vector2(screenSize.Width, MathF.Tan(angle) * screenSize.Width) :
                        angle < MathF.PI - sa ? new Vector2(screenSize.Height / MathF.Tan(angle), screenSize.Height) :
                        angle < MathF.PI + sa ? new Vector2(-screenSize.Width, -MathF.Tan(angle) * screenSize.Width) :
                        angle < MathF.PI * 2 - sa ? new Vector2(-screenSize.Height / MathF.Tan(angle), -screenSize.Height) :
                        new Vector2(screenSize.Width, MathF.Tan(angle) * screenSize.Width);

            // Angle is animated, so the shift can change between frames and is compared along with
            // the rate.
            if (commandList is not null && this.delta == delta && this.rate == rate)
                return;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            var dc = devices.DeviceContext;
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            // At rate r the outgoing picture is moved by r·delta, while the incoming one starts at
            // −delta and reaches its place at r = 1.
            dc.DrawImage(before, delta * rate);
            dc.DrawImage(after, -delta * (1 - rate));
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            this.delta = delta;
            this.rate = rate;
        }

        public void Dispose()
        {
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
