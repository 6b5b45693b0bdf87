/*
 * Builds the double sliding-door transition: the same angled split into two half-screen doors,
 * except that the halves slide apart in straight lines instead of rotating. Update follows the
 * same skip, rebuild and draw sequence as the opening-door source. The difference is that delta
 * stays in pixels and each door gets a translation.
 */
using System.Numerics;
using System.Windows.Media.Effects;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    class DoubleSlideDoorTransitionSource : ITransitionSource
    {
        IGraphicsDevicesAndContext devices;
        ID2D1Image before;
        ID2D1Image after;
        DoubleSlideDoorTransitionParameter item;
        readonly DisposeCollector disposer;
        ID2D1CommandList commandList;
        float rate;
        Vector2[] points;
        Vector2 delta;
        TransitionTarget target;
        DoorResources left;
        DoorResources right;

        public DoubleSlideDoorTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, DoubleSlideDoorTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
            disposer = new DisposeCollector();
            points = [];
        }

        public ID2D1Image Output => commandList;

        public void Update(TimelineItemSourceDescription desc)
        {
            int frame = desc.ItemPosition.Frame;
            int length = desc.ItemDuration.Frame;
            int fps = desc.FPS;
            var screenSize = desc.ScreenSize;

            var target = item.Target;
            var rate = (float)Easing.GetValue(item.EasingType, item.EasingMode, (float)frame / length);
            var angle = (float)-item.Angle.GetValue(frame, length, fps) / 180f * MathF.PI + MathF.PI / 2f;
            angle %= MathF.PI;
            if (angle < 0)
                angle += MathF.PI;
            var points = DoorResources.GetPoints(angle, screenSize);
            // delta is not normalised because it is the slide distance itself: at rate 1 each door
            // has just left the frame. On 1920x1080 with Angle 90 (angle 0) it is (0,540), so the
            // bottom door ends 540 px lower and the top door 540 px higher.
            var delta = DoorResources.GetDelta(angle, screenSize);

            // The stored rate is already inverted for the After target, so the comparison inverts
            // the new rate too. If nothing changed, the last list is reused.
            if (commandList is not null && this.target == target && this.rate == (target == TransitionTarget.Before ? rate : 1 - rate)
                && this.points.SequenceEqual(points) && this.delta == delta)
                return;

            // The door masks are rebuilt only on the first call or when the polygon changes.
            if (commandList is null || !this.points.SequenceEqual(points))
            {
                if (left is not null)
                    disposer.RemoveAndDispose(ref left);
                if (right is not null)
                    disposer.RemoveAndDispose(ref right);

                left = new DoorResources(devices, points, true);
                right = new DoorResources(devices, points, false);
                disposer.Collect(left);
                disposer.Collect(right);
            }

            ID2D1Image a, b;
            if (target == TransitionTarget.Before)
            {
                a = before;
                b = after;
            }
            else
            {
                a = after;
                b = before;
                // With After, the doors carry the incoming clip and slide in from outside the
                // frame as rate goes from 1 to 0.
                rate = 1 - rate;
            }

            if (commandList is null || !this.points.SequenceEqual(points) || this.target != target)
            {
                left.SetInput(a);
                right.SetInput(a);
            }

            var dc = devices.DeviceContext;

            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            // The backdrop is drawn first and the doors are composited over it.
            dc.DrawImage(b, InterpolationMode.Linear, CompositeMode.SourceOver);

            // The rotated door moves against delta and the other moves along it. At rate 0.5 in
            // the example above, the doors sit 270 px up and 270 px down.
            left.Transform(Matrix4x4.CreateTranslation(-delta.X * rate, -delta.Y * rate, 0f));
            dc.DrawImage(left.Output, InterpolationMode.Linear, CompositeMode.SourceOver);

            right.Transform(Matrix4x4.CreateTranslation(delta.X * rate, delta.Y * rate, 0f));
            dc.DrawImage(right.Output, InterpolationMode.Linear, CompositeMode.SourceOver);

            dc.EndDraw();
            dc.Target = null;
            commandList.Close();
            // This saved state is what the next Update's skip check compares against.
            this.target = target;
            this.rate = rate;
            this.points = points;
            this.delta = delta;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The collector holds both doors and the current list, so this releases everything Update
        /// created.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
