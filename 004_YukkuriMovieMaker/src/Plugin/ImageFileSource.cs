/*
 * Wraps a Direct2D bitmap as an image file source and takes ownership of it, disposing the bitmap
 * when the source is disposed.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// ハードウェアアクセラレーション用のイメージファイル。
    /// </summary>
    public class ImageFileSource(ID2D1Bitmap bitmap) : IImageFileSource
    {
        public ID2D1Bitmap Output { get; } = bitmap;

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Once disposedValue is set, further Dispose calls do nothing, so the bitmap
                    // is released at most once.
                    Output?.Dispose();
                }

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
