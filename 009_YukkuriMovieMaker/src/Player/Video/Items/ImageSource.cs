/*
 * Loads the image file named by the item and records it into a Direct2D command list centered on
 * the origin. That command list becomes the single output, paired with the drawing effect. Work
 * happens only on the first Update or when the item's file path differs from the last one loaded;
 * other calls keep the existing output. The previous file source and command list are disposed
 * before replacements are created.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    public class ImageSource : ISource
    {
        readonly DisposeCollector disposer = new();

        private readonly IGraphicsDevicesAndContext devices;
        private readonly ImageItem item;
        private ISourceOutput? output;

        ID2D1CommandList? commandList;
        private string filePath = "";
        private IImageFileSource? source;
        private readonly Effects.DrawingEffect drawingEffect;
        private bool isFirstUpdate = true;

        public IEnumerable<VideoController> Controllers => [];

        /// <summary>
        /// Before the first Update this list holds a single null entry.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs => [output];
        public ImageSource(IGraphicsDevices devices, ImageItem item)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            this.item = item ?? throw new ArgumentNullException(nameof(item));

            drawingEffect = new(this.devices);
            disposer.Collect(drawingEffect);
        }
        public void Update(TimelineItemSourceDescription desc)
        {
            // isFirstUpdate forces a load on the first call regardless of how the paths compare.
            if (isFirstUpdate || filePath != item.FilePath)
            {
                if (source is not null)
                {
                    disposer.RemoveAndDispose(ref source);
                }
                if (commandList is not null)
                {
                    disposer.RemoveAndDispose(ref commandList);
                }

                isFirstUpdate = false;
                filePath = item.FilePath;

                var dc = devices.DeviceContext;

                // When the factory returns null, an empty bitmap is wrapped instead, so the
                // drawing below still has an image.
                this.source = ImageFileSourceFactory.Create(devices, filePath) ?? new ImageFileSource(devices.DeviceContext.CreateEmptyBitmap());
                disposer.Collect(source);

                commandList = dc.CreateCommandList();
                disposer.Collect(commandList);

                // The target is set before BeginDraw and cleared after EndDraw, and the list is
                // closed last, because Direct2D only accepts a closed command list as an image.
                dc.Target = commandList;
                dc.BeginDraw();
                var size = source.Output.Size;
                // The cast truncates toward zero, so a 301x200 image is drawn at (-150,-100).
                dc.DrawImage(source.Output, new System.Numerics.Vector2((int)(-size.Width / 2), (int)(-size.Height / 2)));
                dc.EndDraw();
                dc.Target = null;
                commandList.Close();

                output = new SourceOutput(commandList, drawingEffect, default, default, default, default, true);
                disposer.Collect(output);
            }
        }

        #region IDisposable

        private bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer.DisposeAndClear();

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
