/*
 * Applies a mosaic whose Direct2D effect is built by the project's mosaic parameter object and
 * runs its result through an affine transform, whose output is what the base class draws.
 * CreateEffect builds the fixed end of the chain: the transform, plus a transparent flood cropped
 * to a small rectangle that takes the mosaic's place when the parameter creates no effect. Update
 * rebuilds the mosaic effect when the parameter object is replaced, resends its settings when the
 * parameter's hash for the frame changes, and copies the zoom interpolation mode onto the
 * transform. Cached values and isFirstUpdate skip steps whose inputs have not changed.
 */
using NAudio.Wave;
using System.Windows;
using Vortice.Direct2D1;
using Vortice.WIC;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using MosaicEffectProject = YukkuriMovieMaker.Project.Effects.MosaicEffect;

namespace YukkuriMovieMaker.Player.Video.Effects;
public class MosaicEffect : VideoEffectProcessorBase
{
    MosaicEffectProject project;

    bool isFirstUpdate;

    /// <summary>
    /// Compared by reference in Update, so editing the same parameter object does not rebuild the
    /// effect; such edits are caught only through the hash.
    /// </summary>
    YukkuriMovieMaker.Project.Effects.MosaicParameters.MosaicParameterBase? parameter;
    int hash;
    Vortice.Direct2D1.AffineTransform2DInterpolationMode interpolationMode;

    Vortice.Direct2D1.ID2D1Effect? mosaicEffect;
    Vortice.Direct2D1.Effects.Flood? emptyEffect;
    Vortice.Direct2D1.Effects.Crop? emptyCropEffect;
    Vortice.Direct2D1.Effects.AffineTransform2D? centeringEffect;

    readonly IGraphicsDevicesAndContext devices;

    public MosaicEffect(IGraphicsDevicesAndContext devices, MosaicEffectProject item) : base(devices)
    {
        this.project = item;
        isFirstUpdate = true;
        this.devices = devices;
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        centeringEffect = new(devices.DeviceContext);
        disposer.Collect(centeringEffect);

        emptyEffect = new(devices.DeviceContext);
        disposer.Collect(emptyEffect);
        emptyCropEffect = new(devices.DeviceContext);
        disposer.Collect(emptyCropEffect);
        // Only this local reference to the flood output is released; the crop stays connected to
        // it.
        using (var emptyOutput = emptyEffect.Output)
            emptyCropEffect.SetInput(0, emptyOutput, true);
        emptyEffect.Color = new(0, 0, 0, 0);
        // The crop limits the unbounded flood to a 2×2 fully transparent area around the origin.
        emptyCropEffect.Rectangle = new(-1, -1, 1, 1);

        var output = centeringEffect.Output;
        disposer.Collect(output);

        return output;
    }
    private void CreateMosaicEffect()
    {
        if (mosaicEffect is not null)
        {
            // Removing it from the disposer before disposing keeps the old effect from being
            // disposed a second time later.
            disposer.RemoveAndDispose(ref mosaicEffect);
        }

        mosaicEffect = project.MosaicParameter.CreateEffect(devices);
        if (mosaicEffect is not null)
        {
            disposer.Collect(mosaicEffect);

            // The new effect is wired to the base class's current input and then to the transform,
            // so a rebuild does not lose the source image.
            mosaicEffect.SetInput(0, input, true);
            using var output = mosaicEffect.Output;
            centeringEffect!.SetInput(0, output, true);
        }
        else
        {
            // Without a mosaic effect the transform gets the transparent crop, so the item shows
            // nothing.
            using var output = emptyCropEffect!.Output;
            centeringEffect!.SetInput(0, output, true);
        }
    }

    protected override void setInput(ID2D1Image input)
    {
        mosaicEffect?.SetInput(0, input, true);
    }

    protected override void ClearEffectChain()
    {
        mosaicEffect?.SetInput(0, null, true);
        emptyCropEffect?.SetInput(0, null, true);
        centeringEffect?.SetInput(0, null, true);
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;

        var p = project.MosaicParameter;
        var h = p.GetParameterHash(frame, length, fps).ToHashCode();
        var im = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

        // CreateMosaicEffect wires into centeringEffect, so CreateEffect must have run before the
        // first Update.
        if (isFirstUpdate || parameter != p)
        {
            CreateMosaicEffect();
        }

        if (isFirstUpdate || parameter != p || hash != h)
        {
            // Runs after any rebuild above, so a freshly created effect always gets the current
            // frame's settings.
            p.SetParameterTo(mosaicEffect!, frame, length, fps);
        }

        if (isFirstUpdate || interpolationMode != im)
        {
            centeringEffect!.InterPolationMode = im;
        }

        isFirstUpdate = false;
        parameter = p;
        hash = h;
        interpolationMode = im;
        return effectDescription.DrawDescription;
    }
}
