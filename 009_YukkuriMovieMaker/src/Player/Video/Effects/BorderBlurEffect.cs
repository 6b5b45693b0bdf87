/*
 * Blurs the item's edges through a wrapped BorderBlur primitive. Each frame it passes the animated
 * blur amount on and leaves the draw description unchanged.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video.Effects.Primitive;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class BorderBlurEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.BorderBlurEffect item;
    private Primitive.BorderBlur? borderBlur;

    private bool isFirstUpdate;
    private double blur;

    private readonly IGraphicsDevicesAndContext devices;

    public BorderBlurEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.BorderBlurEffect item) : base(devices)
    {
        this.item = item;

        this.isFirstUpdate = true;

        this.devices = devices;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var inputBounds = devices.DeviceContext.GetImageLocalBounds(input);

        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        // The blur is held to the shorter side of the input image. Example: a 300 by 200 image
        // with a blur of 500 gets 200.
        var size = Math.Min(inputBounds.Right - inputBounds.Left, inputBounds.Bottom - inputBounds.Top);
        var blur = Math.Min(item.Blur.GetValue(frame, length, fps), size);

        // The primitive is written only on the first call or when the clamped value changes.
        if (isFirstUpdate ||
            this.blur != blur)
        {
            borderBlur!.Blur = (float)blur;
        }

        isFirstUpdate = false;

        this.blur = blur;

        return effectDescription.DrawDescription;
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        borderBlur = new Primitive.BorderBlur(devices);
        disposer.Collect(borderBlur);

        return borderBlur.Output;
    }

    protected override void ClearEffectChain()
    {
        // Clearing and input setting are forwarded to the primitive; both are skipped while
        // CreateEffect has not yet run.
        borderBlur?.ClearEffectChain();

    }

    protected override void setInput(ID2D1Image input)
    {
        borderBlur?.SetInput(input);
    }
}
