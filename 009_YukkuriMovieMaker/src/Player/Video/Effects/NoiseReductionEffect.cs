/*
 * Feeds an item's animated strength, range and threshold into a custom noise-reduction shader on
 * input slot 0. CreateEffect makes the shader and registers it and its output with the disposer.
 * Update evaluates the three values each frame, writes only those that changed, and returns the
 * draw description unchanged.
 */
using YukkuriMovieMaker.Commons;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

public class NoiseReductionEffect : VideoEffectProcessorBase
{
    readonly Project.Effects.NoiseReductionEffect item;

    bool isFirst;
    double strength;
    double threshold;
    int range;

    NoiseReduction? effect;

    public NoiseReductionEffect(IGraphicsDevicesAndContext devices, Project.Effects.NoiseReductionEffect item)
        : base(devices)
    {
        this.item = item;
        isFirst = true;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        if (IsPassThroughEffect) return effectDescription.DrawDescription;

        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        var strength = item.Strength.GetValue(frame, length, fps);
        // Range is rounded half away from zero, so 2.5 becomes 3 and -2.5 becomes -3. Animation
        // within one step therefore causes no write.
        var range = (int)Math.Round(item.Range.GetValue(frame, length, fps), MidpointRounding.AwayFromZero);
        var threshold = item.Threshold.GetValue(frame, length, fps);

        // isFirst makes the first call send all three values, even when they equal the fields'
        // initial zero.
        if (isFirst || this.strength != strength)
        {
            effect!.Strength = (float)strength;
        }
        if (isFirst || this.range != range)
        {
            effect!.Range = range;
        }
        if (isFirst || this.threshold != threshold)
        {
            effect!.Threshold = (float)threshold;
        }

        // The cache is refreshed after the writes, so later frames compare against what the shader
        // holds.
        isFirst = false;
        this.strength = strength;
        this.range = range;
        this.threshold = threshold;

        return effectDescription.DrawDescription;
    }

    protected override void ClearEffectChain()
    {
        effect?.SetInput(0, null!, true);
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        effect = new NoiseReduction(devices);
        if (!effect.IsEnabled)
        {
            effect.Dispose();
            effect = null;
            // Leaves effect null, so the ?. calls in setInput and ClearEffectChain do nothing.
            return null!;
        }
        disposer.Collect(effect);
        var output = effect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void setInput(ID2D1Image input)
    {
        effect?.SetInput(0, input, true);
    }
}
