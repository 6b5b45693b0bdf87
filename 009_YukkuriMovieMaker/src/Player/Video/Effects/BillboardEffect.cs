/*
 * Passes its input image through unchanged as Output and only tags the draw description with the
 * item's billboard mode.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class BillboardEffect : IVideoEffectProcessor
{
    private readonly Project.Effects.BillboardEffect item;

    public BillboardEffect(Project.Effects.BillboardEffect item)
    {
        this.item = item;
    }

    public ID2D1Image? Output { get; private set; }

    public DrawDescription Update(EffectDescription effectDescription)
    {
        // Any mode other than Spherical or Cylindrical is treated as Spherical.
        var mode = item.Mode is BillboardMode.Spherical or BillboardMode.Cylindrical
            ? item.Mode
            : BillboardMode.Spherical;

        // The record copy keeps every other draw setting and replaces only Billboard.
        return effectDescription.DrawDescription with { Billboard = mode };
    }

    public void SetInput(ID2D1Image input) => Output = input;

    public void ClearInput() => Output = null;

    /// <summary>
    /// Output is never disposed here, so Dispose has nothing to release.
    /// </summary>
    public void Dispose() { }
}
