using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;
using BrushProperties = Vortice.Direct2D1.BrushProperties;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// Checkered fill: one 2x2 tile of Size-pixel squares (Color1 on the diagonal, Color2 off it)
    /// drawn into a command list and repeated by a wrapping image brush, placed by the parameter's
    /// brush matrix.
    /// </summary>
    internal sealed class CheckeredBrushSource(IGraphicsDevicesAndContext devices, CheckeredBrushParameter item) : IBrushSource2
    {
        readonly DisposeCollector disposer = new();
        ID2D1CommandList? tile;
        ID2D1Brush? brush;

        bool isFirst = true;
        System.Windows.Media.Color color1;
        System.Windows.Media.Color color2;
        double size;
        Matrix3x2 matrix;

        public ID2D1Brush Brush => brush!;

        public bool Update(BrushSourceDescription desc)
        {
            var d = desc.TimelineItemSourceDescription;
            // Size is clamped to at least 1 pixel, so the tile never has zero size.
            var size = Math.Max(1, item.Size.GetValue(d.ItemPosition.Frame, d.ItemDuration.Frame, d.FPS));
            var matrix = item.CreateBrushMatrix(d);
            // The tile and brush are rebuilt only when a colour, the size or the matrix changed;
            // false means the brush is unchanged. The first call always builds.
            if (!isFirst && color1 == item.Color1 && color2 == item.Color2 && this.size == size && this.matrix == matrix)
                return false;

            // The old brush goes before its tile. Both are removed from the collector, so Dispose
            // does not free them twice.
            if (brush is not null)
                disposer.RemoveAndDispose(ref brush);
            if (tile is not null)
                disposer.RemoveAndDispose(ref tile);

            var dc = devices.DeviceContext;
            var s = (float)size;
            tile = dc.CreateCommandList();
            disposer.Collect(tile);
            // The shared device context draws into the command list, and its target is reset to
            // null afterwards.
            dc.Target = tile;
            dc.BeginDraw();
            // Clears to transparent before the squares cover the whole tile.
            dc.Clear(null);
            using (var b1 = dc.CreateSolidColorBrush(ToColor4(item.Color1)))
            using (var b2 = dc.CreateSolidColorBrush(ToColor4(item.Color2)))
            {
                // With s = 10: Color1 fills (0,0)-(10,10) and (10,10)-(20,20), Color2 fills the
                // other two squares, giving a 20x20 tile.
                dc.FillRectangle(new RawRectF(0, 0, s, s), b1);
                dc.FillRectangle(new RawRectF(s, s, 2 * s, 2 * s), b1);
                dc.FillRectangle(new RawRectF(s, 0, 2 * s, s), b2);
                dc.FillRectangle(new RawRectF(0, s, s, 2 * s), b2);
            }
            dc.EndDraw();
            dc.Target = null;
            // A command list has to be closed before it can be used as an image.
            tile.Close();

            brush = dc.CreateImageBrush(
                tile,
                new ImageBrushProperties(new RawRectF(0, 0, 2 * s, 2 * s), Vortice.Direct2D1.ExtendMode.Wrap, Vortice.Direct2D1.ExtendMode.Wrap, InterpolationMode.NearestNeighbor),
                new BrushProperties(1, matrix));
            disposer.Collect(brush);

            isFirst = false;
            color1 = item.Color1;
            color2 = item.Color2;
            this.size = size;
            this.matrix = matrix;
            return true;
        }

        /// <summary>
        /// Turns 0-255 channels into 0-1: 255 gives 1, 128 gives about 0.502.
        /// </summary>
        static Color4 ToColor4(System.Windows.Media.Color c) => new(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);

        public void Dispose() => disposer.Dispose();
    }
}
