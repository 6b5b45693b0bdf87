/*
 * Moves an image so that a chosen center point lands on the origin, using one Direct2D affine
 * transform that translates by the negated point. Each frame, Update works out that point from
 * animated X/Y values for Custom axes and from the input's local bounds for the other axes. It
 * rewrites the transform only when the point or the zoom interpolation mode has changed, and it
 * attaches a draggable controller. Update dereferences transformEffect without a check, so
 * CreateEffect must have run first.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class CenterPointEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.CenterPointEffect item;
    private AffineTransform2D? transformEffect;
    private bool isFirst;
    /// <summary>
    /// These are the point and mode last written to transformEffect; they are compared against each
    /// new frame so that the effect is rewritten only on change.
    /// </summary>
    private double x, y;
    private AffineTransform2DInterpolationMode interpolationMode;
    private readonly IGraphicsDevicesAndContext devices;
    public CenterPointEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.CenterPointEffect item) : base(devices)
    {
        this.item = item;
        isFirst = true;
        this.devices = devices;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        int frame = effectDescription.ItemPosition.Frame;
        int length = effectDescription.ItemDuration.Frame;
        int fps = effectDescription.FPS;

        var horizontal = item.Horizontal;
        var vertical = item.Vertical;

        // A non-Custom axis starts at 0 and is replaced from the image bounds below. A Custom axis
        // keeps this animated value even when the other axis sends the code into that branch.
        double x = horizontal is CenterPointHorizontal.Custom ? item.X.GetValue(frame, length, fps) : 0;
        double y = vertical is CenterPointVertical.Custom ? item.Y.GetValue(frame, length, fps) : 0;
        bool keepPos = item.IsKeepPosition;
        var scalingInterpolationMode = InterpolationModeEx.ToTransform2D(effectDescription.DrawDescription.ZoomInterpolationMode);
        // The handle sits at the draw origin, and dragging it adds the drag delta to every value
        // of the Custom axes. If neither axis is Custom, both are switched to Custom first. With
        // exactly one Custom axis, only that axis moves and the delta of the other axis is
        // dropped.
        VideoEffectController controller = new(item, [
            new ControllerPoint(new(0, 0, 0), arg =>
            {
                if (item.Horizontal != CenterPointHorizontal.Custom && item.Vertical != CenterPointVertical.Custom)
                {
                    item.Horizontal = CenterPointHorizontal.Custom;
                    item.Vertical = CenterPointVertical.Custom;
                }
                if (item.Horizontal is CenterPointHorizontal.Custom)
                {
                    item.X.AddToEachValues(arg.Delta.X);
                }
                if (item.Vertical is CenterPointVertical.Custom)
                {
                    item.Y.AddToEachValues(arg.Delta.Y);
                }
            })
        ]);

        //Left Right Centerのときは画像の大きさに依存するので画像の情報を参照する
        if (horizontal != CenterPointHorizontal.Custom || vertical != CenterPointVertical.Custom)
        {
            var local = devices.DeviceContext.GetImageLocalBounds(input);
            if (horizontal is CenterPointHorizontal.Center)
            {
                // For example, bounds with Left -100 and Right 300 give x = -100 + 400 / 2 = 100,
                // so the transform translates by -100.
                x = local.Left + (local.Right - local.Left) / 2;
            }
            else if (horizontal is CenterPointHorizontal.Left)
            {
                x = local.Left;
            }
            else if (horizontal is CenterPointHorizontal.Right)
            {
                x = local.Right;
            }
            if (vertical is CenterPointVertical.Center)
            {
                y = local.Top + (local.Bottom - local.Top) / 2;
            }
            else if (vertical is CenterPointVertical.Top)
            {
                y = local.Top;
            }
            else if (vertical is CenterPointVertical.Bottom)
            {
                y = local.Bottom;
            }
        }

        // isFirst forces the first write, because the default field values could match the new
        // ones and leave the effect unset.
        if (isFirst || this.x != x || this.y != y)
        {
            transformEffect!.TransformMatrix = System.Numerics.Matrix3x2.CreateTranslation((float)-x, (float)-y);
        }
        if (isFirst || this.interpolationMode != scalingInterpolationMode)
        {
            transformEffect!.InterPolationMode = scalingInterpolationMode;
        }
        isFirst = false;
        this.x = x;
        this.y = y;
        this.interpolationMode = scalingInterpolationMode;
        var result = effectDescription.DrawDescription;
        // Without KeepPosition the image visibly shifts by (-x, -y). With it, adding (x, y) to
        // Draw cancels that shift, so the image stays in place while its origin becomes the chosen
        // point.
        if (keepPos == false)
        {
            return result with
            {
                Controllers = result.Controllers.Add(controller)
            };
        }
        else
        {
            return result with
            {
                Draw = result.Draw + new System.Numerics.Vector3((float)x, (float)y, 0),
                Controllers = result.Controllers.Add(controller)
            };
        }
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        transformEffect = new(devices.DeviceContext);
        disposer.Collect(transformEffect);
        var output = transformEffect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void ClearEffectChain()
    {
        transformEffect!.SetInput(0, null, false);
    }

    protected override void setInput(ID2D1Image input)
    {
        transformEffect!.SetInput(0, input, false);
    }
}
