using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// Draws LinearGradientBrushParameter: a Direct2D linear gradient from
    /// centre - dir*Size/2 to centre + dir*Size/2, centre = dir*Offset, dir = (cos Angle, sin Angle).
    /// </summary>
    internal sealed class LinearGradientBrushSource(IGraphicsDevicesAndContext devices, LinearGradientBrushParameter item) : IBrushSource2
    {
        readonly DisposeCollector disposer = new();
        ID2D1GradientStopCollection? stopCollection;
        ID2D1Brush? brush;

        bool isFirst = true;
        global::YukkuriMovieMaker.Brush.GradientStop[] stops = [];
        (double angle, double offset, double size) values;
        ExtendMode extendMode;

        public ID2D1Brush Brush => brush!;

        public bool Update(BrushSourceDescription desc)
        {
            var d = desc.TimelineItemSourceDescription;
            var f = d.ItemPosition.Frame;
            var l = d.ItemDuration.Frame;
            var values = (item.Angle.GetValue(f, l, d.FPS), item.Offset.GetValue(f, l, d.FPS), item.Size.GetValue(f, l, d.FPS));
            var stops = item.Stops;
            if (!isFirst && this.values == values && extendMode == item.ExtendMode
                && this.stops.Length == stops.Count && this.stops.Zip(stops).All(x => x.First.Offset == x.Second.Offset && x.First.Color == x.Second.Color))
                return false;

            if (brush is not null)
                disposer.RemoveAndDispose(ref brush);
            if (stopCollection is not null)
                disposer.RemoveAndDispose(ref stopCollection);

            var dc = devices.DeviceContext;
            stopCollection = dc.CreateGradientStopCollection(
                [.. stops.Select(x => new Vortice.Direct2D1.GradientStop((float)x.Offset, new Vortice.Mathematics.Color4(x.Color.R / 255f, x.Color.G / 255f, x.Color.B / 255f, x.Color.A / 255f)))],
                Gamma.Gamma22,
                item.ExtendMode.ToD2DExtendMode());
            disposer.Collect(stopCollection);

            var angle = (float)(values.Item1 / 180 * Math.PI);
            var dir = new Vector2(MathF.Cos(angle), MathF.Sin(angle));
            var center = dir * (float)values.Item2;
            var half = dir * (float)(values.Item3 / 2);
            brush = dc.CreateLinearGradientBrush(new LinearGradientBrushProperties(center - half, center + half), stopCollection);
            disposer.Collect(brush);

            isFirst = false;
            this.values = values;
            extendMode = item.ExtendMode;
            this.stops = [.. stops.Select(static x => x.Clone())];
            return true;
        }

        public void Dispose() => disposer.Dispose();
    }
}
