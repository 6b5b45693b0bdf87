/*
 * Keys out a color with the built-in Direct2D chroma key effect. Update turns the item's color,
 * animated tolerance, invert flag and feather flag into effect properties, and returns the draw
 * description unchanged. Each property is written only when it differs from the value cached on
 * the previous call.
 */
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

[Obsolete]
public class ChromaKeyEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.ChromaKeyEffect item;
    /// <summary>
    /// This stays true until the first Update, so every property is written once whatever the
    /// cached defaults are.
    /// </summary>
    private bool isFirstUpdate;
    private System.Windows.Media.Color color;
    private double tolerance;
    private bool isInvert;

    private bool feather;

    private ChromaKey? chromaKeyEffect;
    public ChromaKeyEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.ChromaKeyEffect item) : base(devices)
    {
        this.item = item;
        isFirstUpdate = true;
    }

    /// <summary>
    /// Update dereferences chromaKeyEffect without a null check, so this method must have run
    /// first. The effect and its output are handed to disposer.
    /// </summary>
    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        chromaKeyEffect = new ChromaKey(devices.DeviceContext);
        disposer.Collect(chromaKeyEffect);
        var output = chromaKeyEffect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void setInput(ID2D1Image input)
    {
        chromaKeyEffect?.SetInput(0, input, true);
    }

    protected override void ClearEffectChain()
    {
        SetInput(null);
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        int frame = effectDescription.ItemPosition.Frame;
        int length = effectDescription.ItemDuration.Frame;
        int fps = effectDescription.FPS;

        double currentTolerance = item.Tolerance.GetValue(frame, length, fps);
        bool currentIsInvert = item.IsInvert;

        if (isFirstUpdate || color != item.Color)
        {
            // Byte channels are scaled to the 0–1 range, so R 255 becomes 1.0 and 128 becomes
            // about 0.502. Alpha is not passed on.
            chromaKeyEffect!.Color = new Vector3((float)item.Color.R / 255, (float)item.Color.G / 255, (float)item.Color.B / 255);
        }
        if (isFirstUpdate || tolerance != currentTolerance)
        {
            // Tolerance is edited as a percentage, so 25 becomes 0.25.
            chromaKeyEffect!.Tolerance = (float)(currentTolerance / 100d);
        }
        if (isFirstUpdate || isInvert != item.IsInvert)
        {
            chromaKeyEffect!.InvertAlpha = currentIsInvert;
        }
        if (isFirstUpdate || feather != item.Feather)
        {
            chromaKeyEffect!.Feather = item.Feather;
        }

        isFirstUpdate = false;
        color = item.Color;
        tolerance = currentTolerance;
        isInvert = currentIsInvert;
        feather = item.Feather;

        return effectDescription.DrawDescription;
    }
}
