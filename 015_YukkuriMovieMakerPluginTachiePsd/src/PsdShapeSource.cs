using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Draws the PSD file of a shape item with its chosen layers, centred on the origin, into a
    /// command list that is rebuilt only when the file or the layers change.
    /// </summary>
    internal class PsdShapeSource(IGraphicsDevicesAndContext devices, PsdShapeParameter parameter) : IShapeSource
    {
        public ID2D1Image Output => commandList!;

        private readonly DisposeCollector disposer = [];
        private ID2D1CommandList? commandList;
        private string? file;
        private ImmutableList<string>? layers;

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            var file = parameter.FilePath;
            var layers = parameter.EnableLayers;
            if (commandList is not null && this.file == file && this.layers is not null && this.layers.SequenceEqual(layers))
                return;

            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            var dc = devices.DeviceContext;
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            // A missing or unreadable file gives an empty picture.
            using var bitmap = File.Exists(file) ? PsdFileSourcePlugin.CreateBitmap(devices, file, layers) : null;

            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            if (bitmap is not null)
                dc.DrawImage(bitmap, new Vector2(-bitmap.PixelSize.Width / 2f, -bitmap.PixelSize.Height / 2f));
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            this.file = file;
            this.layers = layers;
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
