/*
 * Turns an externally supplied image into a framed output. A flood supplies the background color,
 * the Input is composited over it with source-over blending, and the result is cropped to a
 * rectangle centered on the origin. The three effects are chained once in the constructor, and the
 * output wraps the crop effect's output. Update therefore only rebinds Input, picks the flood
 * color and recomputes the crop rectangle, reading Input and FrameSize, which must be set
 * beforehand. A protected constructor lets subclasses supply their own drawing effect processor.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    class FrameBufferSource : IFrameBufferSource
    {
        private readonly FrameBufferItem? item;
        protected readonly DisposeCollector disposer = new DisposeCollector();
        private readonly IGraphicsDevicesAndContext devices;
        public ID2D1Image? Input { get; set; }
        public System.Drawing.Size FrameSize { get; set; }

        /// <summary>
        /// False when no item is present.
        /// </summary>
        public bool ClearBackground => item?.ClearBackground ?? false;
        public IEnumerable<VideoController> Controllers => [];

        /// <summary>
        /// Each access builds a new one-element list holding the same output object.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs => [output];

        readonly ISourceOutput output;

        public FrameBufferSource(IGraphicsDevices devices, FrameBufferItem item) : this(devices, item, (a) => new DrawingEffect(a))
        { }
        protected FrameBufferSource(IGraphicsDevices devices, FrameBufferItem item, Func<IGraphicsDevicesAndContext, IVideoEffectProcessor> drawingEffectFactory)
        {
            this.item = item;
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            floodEffect = new(this.devices.DeviceContext);
            disposer.Collect(floodEffect);

            compositeEffect = new(this.devices.DeviceContext)
            {
                InputCount = 2,
                Mode = CompositeMode.SourceOver
            };
            disposer.Collect(compositeEffect);

            cropEffect = new(this.devices.DeviceContext);
            disposer.Collect(cropEffect);

            // The retrieved Output image is released right after SetInput, which keeps its own
            // reference, so the effect chain stays linked.
            using (var image = floodEffect.Output)
            {
                compositeEffect.SetInput(0, image, true);
            }
            using (var image = compositeEffect.Output)
            {
                cropEffect.SetInput(0, image, true);
            }

            output = new SourceOutput(cropEffect.Output, drawingEffectFactory(this.devices), new(0, 0), new(0, 0), TimeSpan.Zero, TimeSpan.Zero, false);
            disposer.Collect(output);
        }

        Flood? floodEffect;
        Composite? compositeEffect;
        Crop? cropEffect;

        public virtual void Update(TimelineItemSourceDescription desc)
        {
            // Slot 1 is drawn over the flood in slot 0 because of SourceOver mode.
            compositeEffect!.SetInput(1, Input, true);

            // With alpha enabled the background is fully transparent; otherwise it is opaque
            // black.
            if (item is not null && item.IsAlphaEnabled)
            {
                floodEffect!.Color = new Vector4(0, 0, 0, 0);
            }
            else
            {
                floodEffect!.Color = new Vector4(0, 0, 0, 1);
            }

            var bounds = devices.DeviceContext.GetImageLocalBounds(Input);
            float left;
            float top;
            float right;
            float bottom;
            // With a 1920x1080 frame the base rectangle is (-960,-540,960,540); with frame-out
            // rendering and Input bounds (-1200,-300,800,700) the crop grows to
            // (-1200,-540,960,700), keeping content outside the frame while never shrinking below
            // it.
            if (item is not null && item.IsFrameOutImageRenderingEnabled)
            {
                left = Math.Min(bounds.Left, -FrameSize.Width / 2f);
                top = Math.Min(bounds.Top, -FrameSize.Height / 2f);
                right = Math.Max(bounds.Right, FrameSize.Width / 2f);
                bottom = Math.Max(bounds.Bottom, FrameSize.Height / 2f);
            }
            else
            {
                left = -FrameSize.Width / 2f;
                top = -FrameSize.Height / 2f;
                right = FrameSize.Width / 2f;
                bottom = FrameSize.Height / 2f;
            }
            // The crop also bounds the flood, whose output has no extent of its own.
            cropEffect!.Rectangle = new Vector4(left, top, right, bottom);
        }


        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// The disposing flag is not consulted, so the finalizer and Dispose() run the same
        /// sequence: detach inputs, drop effect references, then dispose everything collected.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                cropEffect?.SetInput(0, null, true);
                compositeEffect?.SetInput(0, null, true);
                compositeEffect?.SetInput(1, null, true);
                floodEffect = null;
                cropEffect = null;
                compositeEffect = null;

                disposer?.DisposeAndClear();

                disposedValue = true;
            }
        }

        ~FrameBufferSource()
        {
            Dispose(disposing: false);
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
