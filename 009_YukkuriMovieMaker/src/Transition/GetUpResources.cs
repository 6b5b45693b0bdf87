/*
 * Chains a Crop effect into a Transform3D effect to make a reusable step that applies a 3D matrix
 * to an image. SetInput feeds the crop effect, Transform sets the matrix and then calls
 * SafeTransform3DHelper.Apply with the crop effect and the output, and Output is the transform
 * effect's output, fetched once in the constructor. Dispose detaches both inputs before the
 * collector frees the effects and the output.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Transition
{
    class GetUpResources : IDisposable
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly DisposeCollector disposer = new();
        private readonly Crop cropEffect;
        private readonly Transform3D transformEffect;

        public ID2D1Image Output { get; }

        public GetUpResources(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);

            transformEffect = new Transform3D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            // The crop output is linked into the transform. Only this local reference is released
            // at the end of the using block.
            using (var cropOutput = cropEffect.Output)
            {
                transformEffect.SetInput(0, cropOutput, true);
            }
            Output = transformEffect.Output;
            // The output reference is owned by the collector and released along with the effects.
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            cropEffect.SetInput(0, input, true);
        }

        public void Transform(Matrix4x4 matrix)
        {
            // The matrix is set before the helper runs, so the helper sees the current transform.
            transformEffect.TransformMatrix = matrix;
            SafeTransform3DHelper.Apply(devices.DeviceContext, cropEffect, Output);
        }

        #region IDisposable

        bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Inputs are detached first so the effects no longer refer to the images when they
                // are released.
                cropEffect?.SetInput(0, null, true);
                transformEffect?.SetInput(0, null, true);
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
