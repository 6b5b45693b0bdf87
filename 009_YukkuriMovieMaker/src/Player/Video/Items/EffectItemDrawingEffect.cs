/*
 * Finishes an effect item by cutting the processed frame buffer with the item's shape and drawing
 * the result. The image runs from setInput into the Mask effect, which uses the shape source's
 * output as its mask image. The mask result then goes into a DrawingEffect whose output is this
 * processor's output. Update refreshes the shape, places and softens the mask, and then hands the
 * drawing effect a description with zero position and rotation. SetInput must come before the
 * first Update, because the mask only exists once the base class has called CreateEffect.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Player.Video.Effects.Primitive;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    /// <summary>
    /// The last stage of an effect item: the effected frame buffer is cut out by the item's shape
    /// (placed at the item's X, Y and rotation, softened by Blur, inverted by InvertMask) and then
    /// drawn in place over the screen (position and rotation zero, as the AviUtl export's standard
    /// draw) with the item's opacity.
    /// </summary>
    internal class EffectItemDrawingEffect : VideoEffectProcessorBase
    {
        readonly EffectItem item;
        /// <summary>
        /// Created in the constructor rather than in CreateEffect, so ClearEffectChain can reach it
        /// even if no effect graph has been built.
        /// </summary>
        readonly DrawingEffect drawingEffect;
        IShapeSource? shapeSource;
        ID2D1Image? shapeOutput;
        IShapeParameter? shapeParameter;
        Mask? maskEffect;
        /// <summary>
        /// Forces the shape source to be created on the first Update.
        /// </summary>
        bool isFirst = true;

        public EffectItemDrawingEffect(IGraphicsDevicesAndContext devices, EffectItem item) : base(devices)
        {
            this.item = item;
            drawingEffect = new DrawingEffect(devices);
            disposer.Collect(drawingEffect);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var rotation = item.Rotation.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);

            var shapeParameter = item.ShapeParameter;
            // The comparison is on the parameter object itself, so replacing the shape parameter
            // rebuilds the source while editing its values does not.
            if (isFirst || this.shapeParameter != shapeParameter)
            {
                // The old source is removed from the collector before it is disposed, so it is not
                // disposed again when the processor is disposed.
                if (shapeSource is not null)
                    disposer.RemoveAndDispose(ref shapeSource);
                shapeSource = shapeParameter.CreateShapeSource(devices);
                disposer.Collect(shapeSource);
            }

            // The shape is updated with the same frame timing as the item.
            shapeSource!.Update(effectDescription);
            // The mask image is re-pointed only when the shape source hands out a different image.
            if (shapeOutput != shapeSource.Output)
                maskEffect!.MaskImage = shapeSource.Output;

            maskEffect!.Position = new Vector3((float)x, (float)y, 0);
            maskEffect.Rotation = new Vector3(0, 0, (float)rotation);
            // An identity camera places the mask on the screen plane with no perspective.
            maskEffect.Camera = Matrix4x4.Identity;
            maskEffect.Blur = blur;
            // The item's opacity is left to the drawing effect, so the mask itself is fully
            // opaque.
            maskEffect.Opacity = 1;
            maskEffect.IsInverted = item.InvertMask;
            maskEffect.Update();

            isFirst = false;
            shapeOutput = shapeSource.Output;
            this.shapeParameter = shapeParameter;

            // The mask already placed the shape at X, Y and the rotation, so the cut-out is drawn
            // in place instead of being moved a second time.
            var desc = effectDescription.DrawDescription with
            {
                Draw = Vector3.Zero,
                Rotation = Vector3.Zero,
            };
            // The other fields are copied from the original description, so only the placement
            // changes.
            return drawingEffect.Update(new EffectDescription(effectDescription, desc, effectDescription.InputIndex, effectDescription.InputCount, effectDescription.GroupIndex, effectDescription.GroupCount));
        }

        protected override void ClearEffectChain()
        {
            // The drawing effect is cleared along with the mask, so neither keeps the previous
            // image.
            drawingEffect.ClearInput();
            maskEffect?.ClearEffectChain();
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // The mask is created here, on the first SetInput, which is why Update expects it to
            // exist.
            maskEffect = new Mask(devices.DeviceContext);
            disposer.Collect(maskEffect);
            drawingEffect.SetInput(maskEffect.Output);
            return drawingEffect.Output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // The processed frame buffer is the image the mask cuts.
            maskEffect?.SetInput(input);
        }
    }
}
