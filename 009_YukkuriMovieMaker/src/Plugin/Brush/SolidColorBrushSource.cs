/*
 * Wraps one Direct2D solid color brush, created transparent in the constructor, whose color
 * follows a SolidColorBrushParameter. Update copies the color only when it differs from the last
 * one seen, and Dispose releases the brush through its collector.
 */
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Color = System.Windows.Media.Color;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Brush;

public class SolidColorBrushSource : IBrushSource
{
    private readonly SolidColorBrushParameter solidColorBrushParameter;
    private readonly DisposeCollector disposer = new();
    private readonly ID2D1SolidColorBrush brush;
    private Color color;

    public ID2D1Brush Brush => brush;

    public SolidColorBrushSource(IGraphicsDevicesAndContext devices, SolidColorBrushParameter solidColorBrushParameter)
    {
        this.solidColorBrushParameter = solidColorBrushParameter;
        brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
        disposer.Collect(Brush);
    }
    private bool isFirst = true;
    /// <summary>
    /// The first call always applies the color, replacing the transparent color set at
    /// construction.
    /// </summary>
    public bool Update(TimelineItemSourceDescription desc)
    {
        bool result = false;

        Color color = solidColorBrushParameter.Color;

        if (isFirst || this.color != color)
        {
            // Each 0–255 byte channel is scaled to 0–1, e.g. 255 becomes 1.0 and 128 about 0.502.
            brush.Color = new Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
            result = true;
        }

        isFirst = false;

        this.color = color;

        return result;
    }

    bool disposedValue;

    /// <summary>
    /// The disposedValue flag keeps a second Dispose from releasing the brush again.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposer.Dispose();

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
