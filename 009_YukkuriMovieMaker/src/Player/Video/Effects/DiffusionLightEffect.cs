/*
 * Builds a glow. The input is Gaussian-blurred, the blurred image feeds slot 0 of a custom
 * DiffusionLight shader, and the plain input feeds slot 1. The shader's output is the result.
 * CreateEffect links the blur into the shader once, so setInput only has to give the same image to
 * the blur and to slot 1. Update clamps strength and diffusion from the item each frame and writes
 * only the values that changed.
 */
using YukkuriMovieMaker.Commons;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

namespace YukkuriMovieMaker.Player.Video.Effects;

public class DiffusionLightEffect : VideoEffectProcessorBase
{
    readonly Project.Effects.DiffusionLightEffect item;
    /// <summary>
    /// Blur standard deviation per unit of diffusion. The default diffusion of 12 gives a deviation
    /// of 4.
    /// </summary>
    const double StandardDeviationPerDiffusion = 4.0 / 12.0;

    bool isFirst;
    double strength;
    double diffusion;
    bool isHardBorderMode;

    GaussianBlur? blurEffect;
    DiffusionLight? diffusionLightEffect;

    public DiffusionLightEffect(IGraphicsDevicesAndContext devices, Project.Effects.DiffusionLightEffect item)
        : base(devices)
    {
        this.item = item;
        isFirst = true;
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        diffusionLightEffect = new DiffusionLight(devices);
        // When the shader is unusable, it is disposed and null is returned before any blur is
        // built.
        if (!diffusionLightEffect.IsEnabled)
        {
            diffusionLightEffect.Dispose();
            diffusionLightEffect = null;
            return null!;
        }
        disposer.Collect(diffusionLightEffect);

        blurEffect = new GaussianBlur(devices.DeviceContext)
        {
            Optimization = GaussianBlurOptimization.Quality
        };
        disposer.Collect(blurEffect);

        // The local reference from Output is released once it has been set as input 0. The link
        // stays in the effect graph.
        using (var output = blurEffect.Output)
        {
            diffusionLightEffect.SetInput(0, output, true);
        }

        var effectOutput = diffusionLightEffect.Output;
        disposer.Collect(effectOutput);
        return effectOutput;
    }

    protected override void setInput(ID2D1Image input)
    {
        blurEffect?.SetInput(0, input, true);
        diffusionLightEffect?.SetInput(1, input, true);
    }

    protected override void ClearEffectChain()
    {
        blurEffect?.SetInput(0, null!, true);
        diffusionLightEffect?.SetInput(0, null!, true);
        diffusionLightEffect?.SetInput(1, null!, true);
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        if (IsPassThroughEffect) return effectDescription.DrawDescription;

        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        // Strength arrives as a percentage and is scaled to 0..1. NaN becomes 0.5, and 150 clamps
        // to 1.
        var strength = Clamp(item.Strength.GetValue(frame, length, fps) / 100.0, 0.0, 1.0, 0.5);
        // Diffusion stays within 0..500, and NaN becomes 12.
        var diffusion = Clamp(item.Diffusion.GetValue(frame, length, fps), 0.0, 500.0, 12.0);
        var hardBorder = item.IsHardBorderMode;

        // isFirst forces every setting onto the effects on the first frame, whatever the cached
        // defaults are.
        if (isFirst || this.strength != strength)
        {
            diffusionLightEffect!.Strength = (float)strength;
        }
        if (isFirst || this.diffusion != diffusion)
        {
            blurEffect!.StandardDeviation = (float)(diffusion * StandardDeviationPerDiffusion);
        }
        if (isFirst || this.isHardBorderMode != hardBorder)
        {
            // Hard keeps the blur within the input's bounds, while soft lets it spread past the
            // edges.
            blurEffect!.BorderMode = hardBorder ? BorderMode.Hard : BorderMode.Soft;
        }

        isFirst = false;
        this.strength = strength;
        this.diffusion = diffusion;
        this.isHardBorderMode = hardBorder;

        return effectDescription.DrawDescription;
    }

    /// <summary>
    /// Math.Clamp would return NaN unchanged, so NaN is replaced by the fallback first.
    /// </summary>
    static double Clamp(double value, double min, double max, double fallback)
    {
        return Math.Clamp(double.IsNaN(value) ? fallback : value, min, max);
    }
}
