using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

/// <summary>
/// Older chroma key built on the Direct2D ChromaKey effect, kept so existing projects still load
/// and render.
/// </summary>
[Obsolete]
public class ChromaKeyEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.ChromaKeyEffect chr;
    private bool isFirstUpdate;
    private System.Windows.Media.Color color;
    private double tolerance;
    private bool isInvert;

    private bool feather;

    private ChromaKey? chromaKeyEffect;
    public ChromaKeyEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.ChromaKeyEffect item) : base(devices)
    {
        this.chr = item;
        isFirstUpdate = true;
    }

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

        double currentTolerance = chr.Tolerance.GetValue(frame, length, fps);
        bool currentIsInvert = chr.IsInvert;

        // Each property is pushed only when it differs from the last value sent. isFirstUpdate
        // forces all of them on the first call, before any cache is valid.
        if (isFirstUpdate || color != chr.Color)
        {
            // The key colour is sent as 0–1 floats, e.g. R = 255 becomes 1.0. Alpha is not used.
            chromaKeyEffect!.Color = new Vector3((float)chr.Color.R / 255, (float)chr.Color.G / 255, (float)chr.Color.B / 255);
        }
        if (isFirstUpdate || tolerance != currentTolerance)
        {
            // Tolerance is kept as a percentage, e.g. 25 becomes 0.25.
            chromaKeyEffect!.Tolerance = (float)(currentTolerance / 100d);
        }
        if (isFirstUpdate || isInvert != chr.IsInvert)
        {
            chromaKeyEffect!.InvertAlpha = currentIsInvert;
        }
        if (isFirstUpdate || feather != chr.Feather)
        {
            chromaKeyEffect!.Feather = chr.Feather;
        }

        isFirstUpdate = false;
        // The cache is updated only after the writes, so the comparisons above always use the
        // previous frame.
        color = chr.Color;
        tolerance = currentTolerance;
        isInvert = currentIsInvert;
        feather = chr.Feather;

        return effectDescription.DrawDescription;
    }
}
