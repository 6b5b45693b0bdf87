/*
 * Bundles seven Direct2D effects created on one device context, exposed through read-only
 * properties, and releases them together on Dispose. All effects are created in the constructor,
 * so the context must be usable then, and none of them may be used after Dispose.
 */
using SharpGen.Runtime;
using System;
using Vortice.Direct2D1.Effects;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    internal class LayerEffects : IDisposable
    {
        public LayerEffects(Vortice.Direct2D1.ID2D1DeviceContext6 deviceContext)
        {
            OpacityEffect = new Opacity(deviceContext);
            AlphaMaskEffect = new AlphaMask(deviceContext);
            AffineTransform2DEffect = new AffineTransform2D(deviceContext);
            FloodEffect = new Flood(deviceContext);
            CompositeEffect = new Composite(deviceContext);
            // A second AlphaMask and AffineTransform2D are created because each Direct2D effect
            // keeps its own inputs and properties, so clipping settings cannot overwrite the
            // layer's own mask settings.
            ClippingEffect = new AlphaMask(deviceContext);
            ClippingOffsetEffect = new AffineTransform2D(deviceContext);
        }
        public Opacity OpacityEffect { get; }
        public AlphaMask AlphaMaskEffect { get; }
        public AffineTransform2D AffineTransform2DEffect { get; }
        public Flood FloodEffect { get; }
        public Composite CompositeEffect { get;  }
        public AlphaMask ClippingEffect { get; }
        public AffineTransform2D ClippingOffsetEffect { get; }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    OpacityEffect.Dispose();
                    AlphaMaskEffect.Dispose();
                    AffineTransform2DEffect.Dispose();
                    FloodEffect.Dispose();
                    CompositeEffect.Dispose();
                    ClippingEffect.Dispose();
                    ClippingOffsetEffect.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
