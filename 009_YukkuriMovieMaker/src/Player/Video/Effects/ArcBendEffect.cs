/*
 * Drives a custom Direct2D arc-bend shader from an item's animated settings. CreateEffect builds
 * the shader and hands it and its output image to the base class's disposer, and setInput and
 * ClearEffectChain attach and detach input slot 0. Update evaluates the bend angle, axis angle and
 * anchor each frame, writes only the values that changed, and returns the draw description
 * unchanged.
 */
using YukkuriMovieMaker.Commons;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class ArcBendEffect : VideoEffectProcessorBase
{
    readonly Project.Effects.ArcBendEffect item;
    ArcBend? effect;

    bool isFirst;
    float bendAngle;
    float axisAngle;
    float anchor;

    public ArcBendEffect(IGraphicsDevicesAndContext devices, Project.Effects.ArcBendEffect item)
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

        // Both angles go from degrees to radians, so 90 becomes about 1.5708.
        var bendDeg = (float)(item.BendAngle.GetValue(frame, length, fps) * Math.PI / 180.0);
        var axisDeg = (float)(item.AxisAngle.GetValue(frame, length, fps) * Math.PI / 180.0);
        // Anchor is a percentage scaled to 0..1, so 50 becomes 0.5.
        var anchor = (float)(item.Anchor.GetValue(frame, length, fps) / 100.0);

        // isFirst makes the first call send all three values; without it, a value equal to the
        // fields' initial 0 would never reach the shader.
        if (isFirst || this.bendAngle != bendDeg)
        {
            effect!.BendAngle = bendDeg;
        }
        if (isFirst || this.axisAngle != axisDeg)
        {
            effect!.AxisAngle = axisDeg;
        }
        if (isFirst || this.anchor != anchor)
        {
            effect!.Anchor = anchor;
        }

        // The cache is updated after the writes so the next frame compares against what the shader
        // now holds.
        isFirst = false;
        this.bendAngle = bendDeg;
        this.axisAngle = axisDeg;
        this.anchor = anchor;

        return effectDescription.DrawDescription;
    }

    protected override void ClearEffectChain()
    {
        // The ?. makes this do nothing when the shader was never created or was unusable.
        effect?.SetInput(0, null!, true);
    }

    protected override Vortice.Direct2D1.ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        effect = new ArcBend(devices);
        // An unusable shader is disposed and null is returned instead of an output image.
        if (!effect.IsEnabled)
        {
            effect.Dispose();
            effect = null;
            return null!;
        }
        disposer.Collect(effect);
        var output = effect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void setInput(Vortice.Direct2D1.ID2D1Image input)
    {
        effect?.SetInput(0, input, true);
    }
}
