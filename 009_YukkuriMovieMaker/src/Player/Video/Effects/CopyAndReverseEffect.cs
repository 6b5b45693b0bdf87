/*
 * Places a copy of the image beside itself on a chosen side with a given gap, optionally mirrored.
 * CreateEffect wires a fixed graph. The input feeds a crop and also a transform that flips the
 * copy about the image center and shifts it. The shifted copy is cropped, the two are composited,
 * and the result is shifted back by half the offset. Each frame, Update recomputes the offset,
 * crop rectangles and matrices from the input's local bounds, and rewrites them only when
 * something they depend on has changed.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class CopyAndReverseEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.CopyAndReverseEffect item;
    private readonly IGraphicsDevicesAndContext devices;
    private Crop? inputCropEffect;
    private Crop? cloneCropEffect;
    private AffineTransform2D? cloneTransformEffect;
    private Composite? composite;
    private AffineTransform2D? centeringEffect;
    private bool isFirst;
    private float x, y;
    /// <summary>
    /// This caches the original's crop as (left, top, right, bottom) together with the bounds it
    /// came from, for change detection.
    /// </summary>
    Vector4 rect;
    Vortice.RawRectF bounds;
    private bool isLeftRightReversed;
    private bool isTopBottomReversed;
    private bool isCentering;
    private AffineTransform2DInterpolationMode interpolationMode;
    public CopyAndReverseEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.CopyAndReverseEffect item) : base(devices)
    {
        this.item = item;
        this.devices = devices;
        isFirst = true;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var dc = devices.DeviceContext;

        int fps = effectDescription.FPS;
        int frame = effectDescription.ItemPosition.Frame;
        int length = effectDescription.ItemDuration.Frame;

        float distance = (float)item.Distance.GetValue(frame, length, fps);

        var imageBounds = dc.GetImageLocalBounds(input);
        float width = imageBounds.Right - imageBounds.Left;
        float height = imageBounds.Bottom - imageBounds.Top;

        var pos = item.Position;
        bool _isLeftRightReversed = item.IsLeftRightReversed;
        bool _isTopBottomReversed = item.IsTopBottomReversed;
        bool _isCentering = item.IsCentering;
        var _interpolationMode = InterpolationModeEx.ToTransform2D(effectDescription.DrawDescription.ZoomInterpolationMode);

        // x and y give how far the copy moves, and rect keeps the original on its own side of a
        // cut halfway across the gap. For example, with Left, bounds -100..100 and distance 10, x
        // = -210 and the cut is at -105. The copy then spans -310..-110, so the cut sits midway in
        // the -110..-100 gap. Any other position throws.
        var (x, y, rect) = pos switch
        {
            TopBottomLeftRight.Left => (-width - distance, 0f, new Vector4(imageBounds.Left - MathF.Ceiling(distance / 2), float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity)),
            TopBottomLeftRight.Top => (0f, -height - distance, new Vector4(float.NegativeInfinity, MathF.Ceiling(imageBounds.Top - distance / 2), float.PositiveInfinity, float.PositiveInfinity)),
            TopBottomLeftRight.Right => (width + distance, 0f, new Vector4(float.NegativeInfinity, float.NegativeInfinity, MathF.Ceiling(imageBounds.Right + distance / 2), float.PositiveInfinity)),
            TopBottomLeftRight.Bottom => (0f, height + distance, new Vector4(float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, MathF.Ceiling(imageBounds.Bottom + distance / 2))),
            _ => throw new Exception(),
        };

        if (isFirst || this.x != x || this.y != y || this.rect != rect || bounds.Equals(imageBounds) == false || isLeftRightReversed != _isLeftRightReversed || isTopBottomReversed != _isTopBottomReversed || isCentering != _isCentering)
        {
            inputCropEffect!.Rectangle = rect;
            // The copy's crop is the complement of rect. The finite edge becomes the opposite
            // edge, and the infinite edges flip sign. For Left this gives (-inf, -inf, -105,
            // +inf), so the two crops never overlap.
            cloneCropEffect!.Rectangle = new Vector4(double.IsInfinity(rect.Z) ? float.NegativeInfinity : rect.Z, double.IsInfinity(rect.W) ? float.NegativeInfinity : rect.W, double.IsInfinity(rect.X) ? float.PositiveInfinity : rect.X, double.IsInfinity(rect.Y) ? float.PositiveInfinity : rect.Y);
            // Scaling by -1 about the center of the bounds mirrors the copy in place before the
            // translation moves it out.
            cloneTransformEffect!.TransformMatrix = System.Numerics.Matrix3x2.CreateScale(_isLeftRightReversed ? -1 : 1, _isTopBottomReversed ? -1 : 1, new(imageBounds.Left + (imageBounds.Right - imageBounds.Left) / 2, imageBounds.Top + (imageBounds.Bottom - imageBounds.Top) / 2)) * System.Numerics.Matrix3x2.CreateTranslation(new(x, y));
            // The combined image is always shifted back by half the offset, which centers the pair
            // on the original origin. With x = -210 the shift is +105.
            centeringEffect!.TransformMatrix = System.Numerics.Matrix3x2.CreateTranslation(-x / 2, -y / 2);
        }
        if (isFirst || interpolationMode != _interpolationMode)
        {
            cloneTransformEffect!.InterPolationMode = _interpolationMode;
            centeringEffect!.InterPolationMode = _interpolationMode;
        }
        isFirst = false;
        isLeftRightReversed = _isLeftRightReversed;
        isTopBottomReversed = _isTopBottomReversed;
        isCentering = _isCentering;
        this.x = x;
        this.y = y;
        this.rect = rect;
        this.bounds = imageBounds;
        this.interpolationMode = _interpolationMode;
        var result = effectDescription.DrawDescription;
        // Without centering, adding half the offset to Draw cancels that shift, here by -105, so
        // the original stays where it was.
        if (_isCentering == false)
        {
            return result with
            {
                Draw = result.Draw + new System.Numerics.Vector3(x / 2, y / 2, 0f)
            };
        }
        else
        {
            return result;
        }
    }

    protected override void ClearEffectChain()
    {
        cloneTransformEffect?.SetInput(0, null, true);
        inputCropEffect?.SetInput(0, null, true);
        cloneCropEffect?.SetInput(0, null, true);
        composite?.SetInput(0, null, true);
        composite?.SetInput(1, null, true);
        centeringEffect?.SetInput(0, null, true);
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        cloneTransformEffect = new(devices.DeviceContext);
        disposer.Collect(cloneTransformEffect);
        inputCropEffect = new(devices.DeviceContext);
        disposer.Collect(inputCropEffect);
        cloneCropEffect = new(devices.DeviceContext);
        disposer.Collect(cloneCropEffect);
        composite = new(devices.DeviceContext);
        disposer.Collect(composite);
        composite.InputCount = 2;
        centeringEffect = new(devices.DeviceContext);
        disposer.Collect(centeringEffect);

        // Each intermediate output wrapper is released right after it is connected, and only the
        // final output is kept for disposal. Composite input 1, the cropped original, is drawn
        // over input 0, the copy.
        using (var o1 = inputCropEffect.Output)
        {
            composite.SetInput(1, o1, true);
        }
        using (var o1 = cloneTransformEffect.Output)
        {
            cloneCropEffect.SetInput(0, o1, true);
        }
        using (var o1 = cloneCropEffect.Output)
        {
            composite.SetInput(0, o1, true);
        }
        using (var o1 = composite.Output)
        {
            centeringEffect.SetInput(0, o1, true);
        }

        var output = centeringEffect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void setInput(ID2D1Image input)
    {
        // The same input feeds both branches: the crop of the original and the copy's transform.
        inputCropEffect?.SetInput(0, input, true);
        cloneTransformEffect?.SetInput(0, input, true);
    }
}
