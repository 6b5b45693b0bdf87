/*
 * Creates the brushes and stroke styles used to draw selection borders in the timeline video
 * player, registering each with a DisposeCollector so Dispose releases them all at once.
 */
using System;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player
{
    class TimelineVideoPlayerSelectionBorderResources : IDisposable
    {
        public ID2D1Brush WhiteBrush { get; }
        public ID2D1Brush SelectBrush { get; }
        public ID2D1Brush PointSelectBrush { get; }
        public ID2D1StrokeStyle DashLineStyle { get; }
        public ID2D1StrokeStyle SolidLineStyle { get; }

        private bool disposedValue;

        private readonly DisposeCollector disposer = new DisposeCollector();

        public TimelineVideoPlayerSelectionBorderResources(IGraphicsDevicesAndContext devices)
        {
            WhiteBrush = devices.DeviceContext.CreateSolidColorBrush(new Color4(1, 1, 1, 1));
            // Custom pattern of 5 units drawn and 3 units gap; Direct2D scales these lengths by
            // the stroke width.
            DashLineStyle = devices.D2D.Factory.CreateStrokeStyle(new StrokeStyleProperties1() { DashStyle = DashStyle.Custom }, [5f, 3f]);
            SolidLineStyle = devices.D2D.Factory.CreateStrokeStyle(new StrokeStyleProperties1() { DashStyle = DashStyle.Solid });
            // Same blue as PointSelectBrush but at 30% opacity, so a filled selection leaves the
            // content underneath visible.
            SelectBrush = devices.DeviceContext.CreateSolidColorBrush(new(0.2f, 0.6f, 1.0f, 0.3f));
            PointSelectBrush = devices.DeviceContext.CreateSolidColorBrush(new(0.2f, 0.6f, 1.0f, 1.0f));
            disposer.Collect(WhiteBrush);
            disposer.Collect(DashLineStyle);
            disposer.Collect(SolidLineStyle);
            disposer.Collect(SelectBrush);
            disposer.Collect(PointSelectBrush);
        }

        /// <summary>
        /// Repeated calls are ignored through disposedValue; the collector is disposed only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    disposer?.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
