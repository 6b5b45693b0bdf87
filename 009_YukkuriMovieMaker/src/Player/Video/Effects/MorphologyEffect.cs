/*
 * Wraps a Direct2D morphology effect as a video effect: CreateEffect builds the effect and returns
 * its output to the base class, setInput connects the source image, and Update pushes the width,
 * height and erode/dilate mode for the current frame. Update caches the values it last sent and
 * resends only those that changed. Update uses the effect without a null check, so it relies on
 * CreateEffect having run first.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;
using MorphologyEffectProject = YukkuriMovieMaker.Project.Effects.MorphologyEffect;

namespace YukkuriMovieMaker.Player.Video.Effects;

class MorphologyEffect : VideoEffectProcessorBase
{
    readonly MorphologyEffectProject item;

    Morphology effect;
    /// <summary>
    /// Forces all three properties to be sent on the first Update, because the cached fields start
    /// at defaults that could equal real values (a width of 0 would otherwise never be sent).
    /// </summary>
    bool isFirst;
    MorphologyMode mode;
    int width;
    int height;

    public MorphologyEffect(IGraphicsDevicesAndContext devices, MorphologyEffectProject item) : base(devices)
    {
        this.item = item;
        isFirst = true;
    }
    public override DrawDescription Update(EffectDescription effectDescription)
    {
        int frame = effectDescription.ItemPosition.Frame;
        int length = effectDescription.ItemDuration.Frame;
        int fps = effectDescription.FPS;

        // The animated values are truncated toward zero by the cast, so 3.7 becomes 3.
        var width = (int)item.Width.GetValue(frame, length, fps);
        var height = (int)item.Height.GetValue(frame, length, fps);
        var mode = item.Mode switch
        {
            MorphologyEffectMode.Erode => MorphologyMode.Erode,
            MorphologyEffectMode.Dilate => MorphologyMode.Dilate,
            _ => throw new ArgumentOutOfRangeException(nameof(item.Mode)),
        };
        if (this.isFirst || this.width != width) effect.SetValue((int)MorphologyProperties.Width, (uint)width);
        if (this.isFirst || this.height != height) effect.SetValue((int)MorphologyProperties.Height, (uint)height);
        if (this.isFirst || this.mode != mode) effect.Mode = mode;

        isFirst = false;
        this.width = width;
        this.height = height;
        this.mode = mode;
        return effectDescription.DrawDescription;
    }
    protected override void ClearEffectChain()
    {
        SetInput(null);
    }
    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        effect = new(devices.DeviceContext);
        disposer.Collect(effect);

        ID2D1Image output = effect.Output;
        disposer.Collect(output);

        return output;
    }

    protected override void setInput(ID2D1Image input)
    {
        // The effect is null until CreateEffect has run, so an input given before then is not
        // passed on here.
        effect?.SetInput(0, input, true);
    }
}
