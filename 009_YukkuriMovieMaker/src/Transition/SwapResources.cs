/*
 * Chains a Crop effect into a Transform3D effect so that one image can be placed with a 4x4
 * matrix, with Output being the transform's output image. Call SetInput with the source image,
 * then Transform whenever the matrix changes. Both effects and Output are held by the disposer and
 * released together.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Transition
{
    class SwapResources : IDisposable
    {
        public ID2D1Image Output { get; }

        readonly IGraphicsDevicesAndContext devices;
        readonly DisposeCollector disposer = new();
        readonly Crop cropEffect;
        readonly Transform3D transformEffect;

        public SwapResources(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;

            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);

            transformEffect = new Transform3D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            // The temporary output reference is released once it has been linked as the
            // transform's input.
            using (var cropOutput = cropEffect.Output)
            {
                transformEffect.SetInput(0, cropOutput, true);
            }
            Output = transformEffect.Output;
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            cropEffect.SetInput(0, input, true);
        }

        public void Transform(Matrix4x4 matrix)
        {
            transformEffect.TransformMatrix = matrix;
            // After each new matrix, the helper is given the context, the crop effect and the
            // final output.
            SafeTransform3DHelper.Apply(devices.DeviceContext, cropEffect, Output);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Both inputs are detached before the disposer releases the effects and the
                // output.
                cropEffect?.SetInput(0, null, true);
                transformEffect?.SetInput(0, null, true);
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
