/*
 * Draws a transition in which one image shrinks and turns over the other, recording the result
 * into a Direct2D command list that Output exposes. Update works out the eased progress, the
 * rotation angle and the fade start for the current frame. If none of them changed since the last
 * build, it keeps the old list; otherwise it disposes that list and records a new one. Target
 * picks which image moves: Before shrinks away over the after image, and After grows in over the
 * before image. One Opacity effect is made in the constructor and reused on every rebuild.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    class ShrinkRotateTransitionSource : ITransitionSource
    {
        /// <summary>
        /// Null until Update has run once, because the command list is only created there.
        /// </summary>
        public ID2D1Image Output => commandList!;

        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly ShrinkRotateTransitionParameter item;
        readonly DisposeCollector disposer = new();
        readonly Opacity opacityEffect;

        ID2D1CommandList? commandList;
        float rate;
        float angle;
        float fadeStart;
        TransitionTarget target;

        public ShrinkRotateTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, ShrinkRotateTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;

            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            var fps = desc.FPS;

            var target = item.Target;
            // Linear progress f/l is passed through the chosen easing, so frame 15 of 30 starts
            // from 0.5 before easing.
            var rate = (float)Easing.GetValue(item.EasingType, item.EasingMode, f / (float)l);
            var angle = (float)item.Angle.GetValue(f, l, fps);
            // FadeStart is a percentage, so it is scaled to 0..1 and clamped; 150 becomes 1 and
            // -20 becomes 0.
            var fadeStart = Math.Clamp((float)item.FadeStart.GetValue(f, l, fps) / 100, 0, 1);

            // The cached list is reused only when every input that shapes the picture matches the
            // last build.
            if (commandList is not null
                && this.target == target
                && this.rate == rate
                && this.angle == angle
                && this.fadeStart == fadeStart
                )
            {
                return;
            }

            // For Before, fromRate runs from 0 to 1 and the scale toRate runs from 1 to 0. For
            // After, fromRate runs from 1 to 0, so the image grows from nothing while it unwinds
            // its rotation.
            var fromRate = target == TransitionTarget.Before ? rate : 1 - rate;
            var toRate = 1 - fromRate;
            // Opacity is toRate/(1-fadeStart), clamped. With fadeStart 0.5, a scale of 0.25 gives
            // opacity 0.5, and any scale of 0.5 or more stays fully opaque. The fadeStart >= 1
            // branch avoids dividing by zero and never fades.
            var op = fadeStart >= 1
                ? 1
                : Math.Clamp((1 - fromRate) / (1 - fadeStart), 0, 1);

            // src1 is the image that is scaled and rotated, and src2 is the unscaled backdrop
            // drawn underneath it.
            var src1 = target == TransitionTarget.Before ? before : after;
            var src2 = target == TransitionTarget.Before ? after : before;

            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Transform = Matrix3x2.Identity;
            // Clearing with null leaves the list transparent before the backdrop is drawn.
            dc.Clear(null);
            dc.DrawImage(src2);

            // Nothing is drawn when the moving image has zero scale or zero opacity.
            if (toRate > 0 && op > 0)
            {
                // Degrees are turned into radians, and the rotation is applied before the scale.
                // With angle 360 and fromRate 0.5, the image is turned 180 degrees.
                dc.Transform = Matrix3x2.CreateRotation(angle * fromRate / 180 * float.Pi) * Matrix3x2.CreateScale(toRate);

                if (op >= 1)
                {
                    // When the image is fully opaque it is drawn directly, and the effect's input
                    // is cleared.
                    opacityEffect.SetInput(0, null, true);
                    dc.DrawImage(src1, InterpolationMode.Anisotropic);
                }
                else
                {
                    opacityEffect.SetInput(0, src1, true);
                    opacityEffect.Value = op;
                    dc.DrawImage(opacityEffect, InterpolationMode.Anisotropic);
                }

                // The transform is reset so that the next draw on this context is not affected.
                dc.Transform = Matrix3x2.Identity;
            }
            else
            {
                opacityEffect.SetInput(0, null, true);
            }

            dc.EndDraw();
            // The target is detached and the list closed, which is needed before the list can be
            // used as an image.
            dc.Target = null;

            commandList.Close();

            // These values are stored only after a build has finished, for the cache check at the
            // top.
            this.target = target;
            this.rate = rate;
            this.angle = angle;
            this.fadeStart = fadeStart;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The effect's input is detached before the disposer releases the effect and the
                // command list.
                opacityEffect.SetInput(0, null, true);
                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
