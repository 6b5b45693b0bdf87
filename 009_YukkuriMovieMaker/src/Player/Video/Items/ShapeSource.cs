/*
 * Wraps a shape plugin's source so the player can draw a shape item. Each Update checks whether
 * the item's shape parameter object has been replaced. If it has, the old output and source are
 * disposed and a new source is created from the new parameter. The source is then advanced, and a
 * new SourceOutput is built only when the source hands back a different output image. Every
 * created resource is registered with the DisposeCollector, so Dispose releases them all together.
 */
using System;
using System.Collections.Generic;
using Vortice.Direct2D1;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    public class ShapeSource : ISource
    {
        private readonly DisposeCollector disposer = new();

        private readonly IGraphicsDevicesAndContext devices;
        private readonly ShapeItem item;

        /// <summary>
        /// Controllers come only from sources that also implement IShapeSource2; any other source
        /// yields an empty sequence.
        /// </summary>
        public IEnumerable<VideoController> Controllers => (source as IShapeSource2)?.Controllers ?? Array.Empty<VideoController>();
        public IReadOnlyList<ISourceOutput> Outputs => [.. new[] { output }];

        private ISourceOutput? output = null;

        YukkuriMovieMaker.Plugin.Shape.IShapeParameter? parameter;
        IShapeSource? source;
        /// <summary>
        /// Holds the image the current output wraps, so UpdateResource can tell by reference when
        /// the source starts returning a different image.
        /// </summary>
        ID2D1Image? currentSourceOutput;
        private readonly DrawingEffect drawingEffect;

        public ShapeSource(IGraphicsDevices devices, ShapeItem item)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            this.item = item;

            drawingEffect = new DrawingEffect(this.devices);
            disposer.Collect(drawingEffect);
        }

        private bool UpdateResource(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            // The parameter is compared by reference, so only assigning a new parameter object
            // triggers a rebuild. Clearing currentSourceOutput makes the return value true, which
            // forces Update to wrap the new source's image.
            if (parameter != item.ShapeParameter)
            {
                currentSourceOutput = null;
                if (output is not null)
                {
                    disposer.RemoveAndDispose(ref output);
                }
                if (source is not null)
                {
                    disposer.RemoveAndDispose(ref source);
                }

                parameter = item.ShapeParameter;
                source = parameter?.CreateShapeSource(devices);
                disposer.Collect(source);
            }
            source!.Update(timelineItemSourceDescription);
            // Returns true only when the source's image is no longer the one wrapped by the
            // current output.
            return source.Output != currentSourceOutput;
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            if (!UpdateResource(timelineItemSourceDescription))
            {
                return;
            }
            if (output is not null)
            {
                disposer.RemoveAndDispose(ref output);
            }

            // The old output has already been disposed at this point, so at most one SourceOutput
            // is alive and collected at a time.
            currentSourceOutput = source!.Output;

            output = new SourceOutput(currentSourceOutput, drawingEffect);
            disposer.Collect(output);
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Releases the device context, the drawing effect, the source and the output in a
                // single call.
                disposer?.DisposeAndClear();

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
