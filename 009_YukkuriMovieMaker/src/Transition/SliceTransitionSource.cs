/*
 * Builds each frame of a slice transition as a Direct2D command list: the still picture is drawn
 * whole, then the moving picture is drawn once per strip, each clipped to a rotated rectangle and
 * shifted along that strip. Update must run before Output is read, and each call replaces the
 * previous command list, which the disposer owns and releases. Per strip, the overall progress t
 * is delayed by the strip's order, eased, and turned into an offset of up to one screen diagonal.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Slices the target picture into strips at the set angle and slides each strip off (or, for
    /// the After target, in) along its length. Start sets which strips go first and Shift how far
    /// apart in time they start; Direction sets the way each strip moves (alternating by default).
    /// </summary>
    class SliceTransitionSource : ITransitionSource
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly SliceTransitionParameter item;
        readonly DisposeCollector disposer = new();
        ID2D1CommandList? commandList;

        /// <summary>
        /// Null until the first Update call.
        /// </summary>
        public ID2D1Image Output => commandList!;

        public SliceTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, SliceTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            // Zero or negative duration counts as finished, so t is 1.
            var t = length <= 0 ? 1f : Math.Clamp(frame / (float)length, 0f, 1f);
            // Rounded and kept at least 1, so the strip width never divides by zero.
            var n = Math.Max(1, (int)Math.Round(item.Slices.GetValue(frame, length, fps)));
            var angle = (float)(item.Angle.GetValue(frame, length, fps) / 180 * Math.PI);
            // Capped below 1 so the divisor 1 - shift in the per-strip progress stays positive.
            var shift = (float)Math.Clamp(item.Shift.GetValue(frame, length, fps) / 100, 0, 0.999);

            // The strips span the screen's diagonal so they cover it at any angle.
            var d = MathF.Sqrt(desc.ScreenSize.Width * (float)desc.ScreenSize.Width + desc.ScreenSize.Height * (float)desc.ScreenSize.Height);
            var w = d / n;
            var rotation = Matrix3x2.CreateRotation(angle);
            Matrix3x2.Invert(rotation, out var inverse);

            var isBefore = item.Target == TransitionTarget.Before;
            var moving = isBefore ? before : after;
            var still = isBefore ? after : before;

            var dc = devices.DeviceContext;
            // The previous frame's list is released before its replacement is created and
            // collected.
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            // Clearing with null leaves the list transparent before the still picture goes in.
            dc.Clear(null);
            dc.DrawImage(still, InterpolationMode.Linear, CompositeMode.SourceOver);

            for (int i = 0; i < n; i++)
            {
                var position = n == 1 ? 0f : i / (float)(n - 1);
                // Distance of the strip centre from the middle, from 0 to 1. For example, with n =
                // 4, strip 0 gives 0.75 and strip 1 gives 0.25.
                var fromCenter = Math.Abs((i + 0.5f) / n - 0.5f) * 2;
                var order = item.Start switch
                {
                    SliceAnimationStart.Left => position,
                    SliceAnimationStart.Right => 1 - position,
                    SliceAnimationStart.Center => fromCenter,
                    _ => 1 - fromCenter,
                };
                // Order delays each strip's start. With shift 0.5, order 0 runs over t from 0 to
                // 0.5 and order 1 over t from 0.5 to 1.
                var p = Math.Clamp((t - shift * order) / (1 - shift), 0f, 1f);
                var eased = (float)Easing.GetValue(item.EasingType, item.EasingMode, p);
                var sign = item.Direction switch
                {
                    SliceAnimationDirection.Up => -1f,
                    SliceAnimationDirection.Down => 1f,
                    _ => i % 2 == 0 ? -1f : 1f,
                };
                // Before moves from 0 out to d; After comes in from d and ends at 0.
                var offset = sign * d * (isBefore ? eased : 1 - eased);

                // In strip space the strips are upright; the picture is moved along the strip
                // there and turned back to the screen.
                var u0 = -d / 2 + i * w;
                using var strip = devices.D2D.Factory.CreateRectangleGeometry(new RawRectF(u0, -d, u0 + w, d));
                dc.Transform = inverse * Matrix3x2.CreateTranslation(0, offset) * rotation;
                dc.PushLayer(new LayerParameters1()
                {
                    GeometricMask = strip,
                    MaskTransform = rotation,
                    Opacity = 1f,
                    ContentBounds = new RawRectF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue),
                }, null);
                dc.DrawImage(moving, InterpolationMode.Linear, CompositeMode.SourceOver);
                dc.PopLayer();
            }
            // Reset so the shared context is not left rotated after the list closes.
            dc.Transform = Matrix3x2.Identity;

            dc.EndDraw();
            // The target is cleared before Close, so later draws do not go into the finished list.
            dc.Target = null;
            commandList.Close();
        }

        public void Dispose()
        {
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
