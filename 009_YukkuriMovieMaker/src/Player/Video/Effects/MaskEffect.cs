/*
 * Masks the incoming image with an animated shape. CreateEffect builds the Mask primitive, and
 * setInput feeds it the image. Each Update samples the item's position, opacity, angle and blur at
 * the current frame. It rebuilds the shape source when the shape parameter changes, then pushes
 * the shape's output and those values into the mask. Update dereferences maskEffect unchecked, so
 * CreateEffect must run first.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.Primitive;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Shape;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class MaskEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.MaskEffect item;
        readonly IGraphicsDevicesAndContext devices;
        IShapeSource? shapeSource;
        ID2D1Image? shapeOutput;
        Mask? maskEffect;
        bool isFirst;
        IShapeParameter? shapeParameter;

        public MaskEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.MaskEffect item) : base(devices)
        {
            this.item = item;
            this.devices = devices;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            // Opacity is given as a percentage, so 50 becomes 0.5.
            var opacity = item.Opacity.GetValue(frame, length, fps) / 100;
            var angle = item.Angle.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var invert = item.InvertMask;

            var shapeParameter = item.ShapeParameter;
            // isFirst forces creation on the first call even if the field and the item's parameter
            // are equal. After that, a different parameter object means a new shape source.
            if (isFirst || this.shapeParameter != shapeParameter)
            {
                if (shapeSource is not null)
                {
                    // The old source is taken out of the disposer and disposed before its
                    // replacement is collected, so only the current source is tracked.
                    disposer.RemoveAndDispose(ref shapeSource);
                }

                this.shapeParameter = shapeParameter;
                shapeSource = shapeParameter.CreateShapeSource(devices);
                disposer.Collect(shapeSource);
            }

            shapeSource!.Update(effectDescription);
            // The mask image is only reassigned when the shape's output object differs from the
            // one recorded at the end of the previous Update.
            if (shapeOutput != shapeSource.Output)
            {
                maskEffect!.MaskImage = shapeSource.Output;
            }

            maskEffect!.Position = new Vector3((float)x, (float)y, 0);
            maskEffect!.Rotation = new Vector3(0, 0, (float)angle);
            maskEffect!.Camera = Matrix4x4.Identity;
            maskEffect!.Blur = blur;
            maskEffect!.Opacity = opacity;
            maskEffect!.IsInverted = invert;
            maskEffect!.Update();

            isFirst = false;
            shapeOutput = shapeSource.Output;
            this.shapeParameter = shapeParameter;

            // Dragging the point adds the drag delta to every value of X and Y, shifting the whole
            // animation rather than one keyframe.
            var points = new[] { new ControllerPoint(new Vector3((float)x, (float)y, 0), arg =>
            {
                item.X.AddToEachValues(arg.Delta.X);
                item.Y.AddToEachValues(arg.Delta.Y);
            }) };

            var controller = new VideoEffectController(item, points);
            // Returns a copy of the draw description whose controller list keeps the existing
            // controllers and appends this one.
            return effectDescription.DrawDescription with
            {
                Controllers = [.. effectDescription.DrawDescription.Controllers, controller]
            };
        }
        protected override void ClearEffectChain()
        {
            maskEffect?.ClearEffectChain();
        }
        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // The Mask's lifetime is tied to the disposer, and its Output becomes this processor's
            // output image.
            maskEffect = new Mask(devices.DeviceContext);
            disposer.Collect(maskEffect);
            return maskEffect.Output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // Input passed before CreateEffect has run is ignored.
            maskEffect?.SetInput(input);
        }
    }
}
