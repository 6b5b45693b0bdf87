/*
 * Renders a group item's scene through a TimelineSource and publishes the result as a single
 * output, optionally shifted so the image's bounding-box center sits at the origin. Each Update
 * advances the inner timeline source to the requested time. When the item asks for image-centered
 * compositing, it measures the new image. It then passes the image through an affine translation
 * and wraps the result with the drawing effect and the computed center. Every created object is
 * registered in one DisposeCollector, and the per-frame image and output are removed and disposed
 * before being replaced.
 */
using System.Numerics;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    class CompositeSource : ISource
    {
        readonly DisposeCollector disposer = new();
        private readonly IGraphicsDevicesAndContext devices;
        private readonly TimelineSource source;
        private readonly DrawingEffect drawingEffect;
        private readonly GroupItem item;
        private ISourceOutput? output;
        private readonly AffineTransform2D effect;
        private Vortice.Direct2D1.ID2D1Image? effectOutput;
        private Vector2 offset;
        /// <summary>
        /// Forces the transform matrix to be written on the first Update even when the center
        /// equals the default zero offset.
        /// </summary>
        bool isFirst = true;
        public CompositeSource(IGraphicsDevices devices, Scene scene, GroupItem item, IItemPicker picker)
        {
            this.item = item;
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);
            source = new(this.devices, scene, picker);
            disposer.Collect(source);
            drawingEffect = new(this.devices);
            disposer.Collect(drawingEffect);

            effect = new(this.devices.DeviceContext);
            disposer.Collect(effect);
        }

        public IEnumerable<VideoController> Controllers => [];

        /// <summary>
        /// Stays unset until the first Update assigns it.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs { get; private set; }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            if (output is not null)
            {
                disposer.RemoveAndDispose(ref output);
            }

            source.Update(
                timelineItemSourceDescription.TimelinePosition.Time,
                timelineItemSourceDescription.Usage
                );

            // c stays zero unless image centering is selected; for local bounds
            // (-100,-50)-(300,150), c is (100,50) and the translation becomes (-100,-50).
            Vector2 c = new();
            if (item.CompositeCenter is GroupItemCompositeCenter.ImageCenter)
            {
                Vortice.RawRectF bounds = devices.DeviceContext.GetImageLocalBounds(source.Output);
                c = new Vector2(
                    (bounds.Left + bounds.Right) / 2,
                    (bounds.Top + bounds.Bottom) / 2
                    );
            }
            // The matrix is written only on the first frame or when the center has moved since the
            // previous Update.
            if (isFirst || offset != c)
            {
                effect.TransformMatrix = Matrix3x2.CreateTranslation(-c);
            }
            if (effectOutput is not null)
            {
                disposer.RemoveAndDispose(ref effectOutput);
            }
            // The input is bound on every call so that whatever image source.Output returns after
            // source.Update is the one translated.
            effect.SetInput(0, source.Output, true);
            effectOutput = effect.Output;
            disposer.Collect(effectOutput);
            isFirst = false;
            offset = c;

            output = new SourceOutput(
                effectOutput, drawingEffect, c, new(0, 0), TimeSpan.Zero, TimeSpan.Zero, true);
            disposer.Collect(output);
            Outputs = [output];
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Only the disposing path releases anything; this class declares no finalizer.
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
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
