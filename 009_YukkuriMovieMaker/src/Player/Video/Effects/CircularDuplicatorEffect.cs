/*
 * Draws the input image several times around a circular arc into a Direct2D command list, which
 * feeds an affine transform whose output is this processor's output. SetInput stores the image and
 * flags it as changed. Update evaluates the animated count, radius and circumference rate for the
 * current frame, and rebuilds the command list only when the input or a parameter differs from the
 * last build. The dispose collector owns the transform, its output and the current command list.
 */
using NAudio.Utils;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class CircularDuplicatorEffect : IVideoEffectProcessor
    {
        public ID2D1Image? Output { get; private set; }
        readonly DisposeCollector disposer = new();
        readonly IGraphicsDevicesAndContext devices;
        readonly YukkuriMovieMaker.Project.Effects.CircularDuplicatorEffect item;
        ID2D1Image? input;
        ID2D1CommandList? commandList;
        readonly AffineTransform2D centeringEffect;
        bool isInputChanged;
        int count;
        double radius;
        double rate;
        bool isSync;
        AffineTransform2DInterpolationMode interpolationMode;
        public CircularDuplicatorEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.CircularDuplicatorEffect item)
        {
            this.devices = devices;
            this.item = item;
            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            Output = centeringEffect.Output;
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            this.input = input;
            this.isInputChanged = true;
        }

        public DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var count = (int)item.Count.GetValue(frame, length, fps);
            var radius = item.Radius.GetValue(frame, length, fps);
            var rate = item.CircumferenceRate.GetValue(frame, length, fps);
            var isSync = item.IsSyncedAngle;
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();
            // The interpolation mode is applied on the first update, or when it differs from the
            // mode saved at the last rebuild, even when no redraw follows.
            if (commandList is null || this.interpolationMode != interpolationMode)
            {
                centeringEffect.InterPolationMode = interpolationMode;
            }
            // Nothing changed since the last build, so the existing command list stays the
            // transform's input.
            if (!isInputChanged && commandList is not null && this.count == count && this.radius == radius && this.rate == rate && this.isSync == isSync)
            {
                return effectDescription.DrawDescription;
            }

            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                // The previous list is removed from the collector and disposed before its
                // replacement is created.
                this.disposer.RemoveAndDispose(ref this.commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;

            dc.BeginDraw();
            dc.Clear();
            for (var i = 0; i < count; i++)
            {
                // Copies are spread evenly over rate percent of a full turn, centred on angle
                // zero. Example: rate 100 and count 4 give 2π(i/4 − 3/8), which is −3π/4, −π/4,
                // π/4 and 3π/4. A count of 0 skips the loop and leaves an empty list.
                var angle = (float)(Math.PI * 2 * (rate / 100d * i / count - rate / 100d * (count - 1) / count / 2));
                var matrix = Matrix3x2.Identity;
                // Rotating by −angle first cancels the later rotation, so unsynced copies stay
                // upright while synced copies turn with their position.
                if (!isSync)
                    matrix *= Matrix3x2.CreateRotation(-angle);
                // Each copy moves up by the radius, then rotates about the origin to its place on
                // the circle.
                matrix *= Matrix3x2.CreateTranslation(0, (float)-radius) * Matrix3x2.CreateRotation(angle);
                dc.Transform = matrix;
                dc.DrawImage(input);
            }
            // The transform is reset so later drawing on the shared context is not offset.
            dc.Transform = Matrix3x2.Identity;
            dc.EndDraw();
            dc.Target = null;

            // A command list must be closed before it can serve as an effect input.
            commandList.Close();

            centeringEffect.SetInput(0, commandList, true);
            this.isInputChanged = false;
            this.count = count;
            this.radius = radius;
            this.rate = rate;
            this.isSync = isSync;
            this.interpolationMode = interpolationMode;
            return effectDescription.DrawDescription;
        }

        public void ClearInput()
        {
            // The list is detached from the transform before it is disposed.
            centeringEffect.SetInput(0, null, true);
            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref this.commandList);
            }
        }

        #region		IDisposable Support

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Dispose runs only once, because disposedValue blocks repeat calls.
                ClearInput();
                disposer?.Dispose();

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
