/*
 * Builds one cube face's effect chain: ColorMatrix darkens the image, Crop comes next, and
 * Transform3D places it in 3D. Call SetInput once to give the source image, then call Update with
 * a face matrix and brightness before drawing Output. Update also passes the crop and output to
 * SafeTransform3DHelper.Apply after setting both values. The collector owns all three effects and
 * Output.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Transition
{
    class CubeRotationResources : IDisposable
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly DisposeCollector disposer = new();
        private readonly ColorMatrix shadowEffect;
        private readonly Crop cropEffect;
        private readonly Transform3D transformEffect;
        public ID2D1Image Output { get; }
        public CubeRotationResources(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;

            shadowEffect = new ColorMatrix(devices.DeviceContext);
            disposer.Collect(shadowEffect);
            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);
            transformEffect = new Transform3D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            using (var shadowOutput = shadowEffect.Output)
            {
                cropEffect.SetInput(0, shadowOutput, true);
            }
            using (var cropOutput = cropEffect.Output)
            {
                transformEffect.SetInput(0, cropOutput, true);
            }
            Output = transformEffect.Output;
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            shadowEffect.SetInput(0, input, true);
        }

        public void Update(Matrix4x4 matrix, float brightness)
        {
            // Scales R, G and B by brightness and leaves alpha as is. For example, brightness 0.75
            // keeps 75% of each color channel, and the zero last row adds no offset.
            shadowEffect.Matrix = new Matrix5x4(brightness, 0, 0, 0, 0, brightness, 0, 0, 0, 0, brightness, 0, 0, 0, 0, 1, 0, 0, 0, 0);
            transformEffect.TransformMatrix = matrix;
            SafeTransform3DHelper.Apply(devices.DeviceContext, cropEffect, Output);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Inputs are detached in chain order before the collector disposes the effects and Output.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                shadowEffect?.SetInput(0, null, true);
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
