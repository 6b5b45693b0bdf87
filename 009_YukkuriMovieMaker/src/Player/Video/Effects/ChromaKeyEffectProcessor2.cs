/*
 * Keys out a color through a custom chroma key shader effect, which receives the item's key color,
 * animated threshold, smoothness and despill, invert flag and distance mode. CreateEffect may
 * yield no effect when the custom effect reports that it is not enabled. In that case, or when the
 * processor is pass-through, Update returns the incoming draw description untouched. Otherwise
 * each parameter is written only when it differs from the value cached on the previous call, and
 * isFirst forces the very first write.
 */
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

public class ChromaKeyEffectProcessor2 : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.ChromaKeyEffect2 item;
    private bool isFirst;

    //前回のパラメータ
    Color keyColor;
    double threshold;
    double smoothness;
    double despill;
    bool isInvert;
    int distanceMode;

    private ChromaKeyCustomEffect2? effect;
    public ChromaKeyEffectProcessor2(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.ChromaKeyEffect2 item) : base(devices)
    {
        this.item = item;
        isFirst = true;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        if(IsPassThroughEffect || effect is null)
        {
            return effectDescription.DrawDescription;
        }

        int frame = effectDescription.ItemPosition.Frame;
        int length = effectDescription.ItemDuration.Frame;
        int fps = effectDescription.FPS;

        Color newKeyColor = item.KeyColor;
        // The three animated values are percentages scaled to 0–1 before they are cached, so a
        // threshold of 40 becomes 0.4 and the change checks compare scaled values.
        double newThreshold = item.Threshold2.GetValue(frame, length, fps) / 100;
        double newSmoothness = item.Smoothness.GetValue(frame, length, fps) / 100;
        double newDespill = item.Despill.GetValue(frame, length, fps) / 100;
        bool newIsInvert = item.IsInvert;
        // The enum reaches the shader as its integer value, and the cache compares that integer.
        int newDistanceMode = (int)item.DistanceMode;

        if (isFirst || keyColor != newKeyColor)
        {
            effect!.KeyColor = ColorEx.ToVector4(newKeyColor);
        }
        if (isFirst || threshold != newThreshold)
        {
            effect!.Threshold = (float)newThreshold;
        }
        if (isFirst || smoothness != newSmoothness)
        {
            effect!.Smoothness = (float)newSmoothness;
        }
        if (isFirst || despill != newDespill)
        {
            effect!.Despill = (float)newDespill;
        }
        if (isFirst || isInvert != newIsInvert)
        {
            effect!.IsInvert = newIsInvert;
        }
        if (isFirst || distanceMode != newDistanceMode)
        {
            effect!.DistanceMode = newDistanceMode;
        }

        isFirst = false;
        keyColor = newKeyColor;
        threshold = newThreshold;
        smoothness = newSmoothness;
        despill = newDespill;
        isInvert = newIsInvert;
        distanceMode = newDistanceMode;

        return effectDescription.DrawDescription;
    }

    protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
    {

        effect = new(devices);
        // An effect that is not enabled is disposed and dropped, which leaves effect null.
        // Returning null then sends Update down its early-return path.
        if (!effect.IsEnabled)
        {
            effect.Dispose();
            effect = null;
            return null;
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

    protected override void ClearEffectChain()
    {
        effect?.SetInput(0, null, true);
    }

}
