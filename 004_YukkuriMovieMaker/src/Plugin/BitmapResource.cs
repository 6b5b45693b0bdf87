/*
 * Pairs a Direct2D bitmap with the graphics devices and context it belongs to, so that both are
 * released together when the pair is disposed.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// ビットマップリソース。
    /// </summary>
    internal class BitmapResource : IDisposable
    {
        public BitmapResource(IGraphicsDevicesAndContext devicesAndContext, ID2D1Bitmap bitmap)
        {
            DevicesAndContext = devicesAndContext;
            Bitmap = bitmap;
        }

        public IGraphicsDevicesAndContext DevicesAndContext { get; }
        public ID2D1Bitmap Bitmap { get; }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The bitmap is disposed before the devices and context. A second Dispose call
                // skips both because disposedValue is already set.
                Bitmap.Dispose();
                DevicesAndContext?.Dispose();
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
