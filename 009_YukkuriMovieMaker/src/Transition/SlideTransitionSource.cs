/*
 * Renders one frame of a slide transition between two Direct2D images into a cached command list.
 * Update eases the item's progress and turns the configured angle into an offset that just reaches
 * the screen edge. It rebuilds the command list only when that offset, the rate or the target has
 * changed, and Output returns the last list built. The disposer tracks each command list created,
 * so Dispose releases whichever one is current.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    class SlideTransitionSource : ITransitionSource
    {
        IGraphicsDevicesAndContext devices;
        ID2D1Image before;
        ID2D1Image after;
        SlideTransitionParameter slideTransitionParameter;

        readonly DisposeCollector disposer;

        public SlideTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, SlideTransitionParameter slideTransitionParameter)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.slideTransitionParameter = slideTransitionParameter;

            disposer = new DisposeCollector();
        }

        public ID2D1Image Output => commandList;
        ID2D1CommandList? commandList = null;
        Vector2 delta = default;
        float rate = 0;
        TransitionTarget target;
        public void Update(TimelineItemSourceDescription desc)
        {
            var itemFrame = desc.ItemPosition.Frame;
            var itemLength = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            var screenSize = desc.ScreenSize;

            var target = slideTransitionParameter.Target;
            // The easing input is the item's progress; for example, frame 15 of 30 gives 0.5.
            var rate = (float)Easing.GetValue(slideTransitionParameter.EasingType, slideTransitionParameter.EasingMode, itemFrame / (float)itemLength);

            // angleは0が右向き
            var angle = (float)slideTransitionParameter.Angle.GetValue(itemFrame, itemLength, fps) / 180f * MathF.PI;
            // The % operator keeps the sign, so negative angles are shifted up into [0, 2π); for
            // example, -90° becomes 3π/2.
            angle %= MathF.PI * 2;
            if (angle < 0)
                angle += MathF.PI * 2;

            // sa is the angle of the screen diagonal, and the four thresholds decide which edge a
            // ray at the given angle hits first.
            var sa = MathF.Atan(screenSize.Height / (float)screenSize.Width);
            var sa_pi = MathF.PI - sa;
            var sa_rev = MathF.PI + sa;
            var sa_2pi = MathF.PI * 2 - sa;

            // The offset follows the angle out to the edge it hits. At 1920x1080, 0 rad gives
            // (1920, 0), and π/2 falls in [sa, π-sa), giving about (0, 1080).
            var delta = angle < sa ? new Vector2(screenSize.Width, MathF.Tan(angle) * screenSize.Width) :
                        angle < sa_pi ? new Vector2(screenSize.Height / MathF.Tan(angle), screenSize.Height) :
                        angle < sa_rev ? new Vector2(-screenSize.Width, -MathF.Tan(angle) * screenSize.Width) :
                        angle < sa_2pi ? new Vector2(-screenSize.Height / MathF.Tan(angle), -screenSize.Height) :
                        new Vector2(screenSize.Width, MathF.Tan(angle) * screenSize.Width);


            // The cached list is reused when nothing that affects the drawing has changed.
            if (commandList is not null && this.delta == delta && this.rate == rate && this.target == target)
                return;

            if (commandList is not null) disposer.RemoveAndDispose(ref commandList!);

            commandList = devices.DeviceContext.CreateCommandList();
            disposer.Collect(commandList);

            var dc = devices.DeviceContext;

            dc.Target = commandList;

            dc.BeginDraw();

            dc.Clear(null);

            // With Before, the old image moves out by delta*rate over a still new image. Otherwise
            // the new image comes in from -delta and reaches offset 0 at rate 1.
            if (target == TransitionTarget.Before)
            {
                dc.DrawImage(after);
                dc.DrawImage(before, delta * rate);
            }
            else
            {
                dc.DrawImage(before);
                dc.DrawImage(after, -delta * (1 - rate));
            }

            dc.EndDraw();

            dc.Target = null;

            // The list is closed so it can be drawn as an image through Output.
            commandList.Close();

            this.target = target;
            this.delta = delta;
            this.rate = rate;
        }

        #region IDispose

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the collected command list is released here; the before and after images
                // are never collected.
                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
