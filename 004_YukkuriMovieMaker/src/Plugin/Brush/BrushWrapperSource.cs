/*
 * Wraps a timeline brush item as a brush source by delegating to an inner source built from the
 * item's current parameter. Each Update compares that parameter with the one last seen and, when
 * it is a different object, disposes the old inner source and creates a new one. The collector
 * owns the inner source until it is replaced or this wrapper is disposed.
 */
using System;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Brush
{
    class BrushWrapperSource : IBrushSource, IDisposable
    {
        IGraphicsDevicesAndContext devices;
        Brush brush;
        readonly DisposeCollector disposer;
        IBrushSource? source;
        IBrushParameter? parameter;
        public BrushWrapperSource(IGraphicsDevicesAndContext devices, Brush item)
        {
            this.devices = devices;
            brush = item;
            disposer = new DisposeCollector();
        }
        /// <summary>
        /// Throws until Update has created an inner source at least once.
        /// </summary>
        public ID2D1Brush Brush => source?.Brush ?? throw new Exception("source is null");
        public bool Update(TimelineItemSourceDescription desc)
        {
            var update = false;
            var p = brush.Parameter;
            // On the first call the stored parameter is null, so a source is always created here.
            if (p != parameter)
            {
                if (source is not null)
                    disposer.RemoveAndDispose(ref source);
                source = p.CreateBrush(devices);
                disposer.Collect(source);
                update = true;
            }
            // A freshly created source reports true even if its own Update finds nothing changed.
            update |= source?.Update(desc) ?? false;
            parameter = p;
            return update;
        }
        #region IDispose

        bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Disposes the current inner source; the flag makes later Dispose calls do
                // nothing.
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
