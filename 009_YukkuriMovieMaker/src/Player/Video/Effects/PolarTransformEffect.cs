/*
 * Drives a custom polar-transform Direct2D effect from an item's animated core width and twist
 * angle. CreateEffect builds the effect and returns its output image; setInput links the upstream
 * image to input 0; ClearEffectChain drops that link. Update evaluates both values for the current
 * frame and writes them to the effect, caching them so a property is rewritten only when its value
 * changes.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;


namespace YukkuriMovieMaker.Player.Video.Effects
{
    class PolarTransformEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.PolarTransformEffect item;

        CustomEffects.PolarTransform effect;

        /// <summary>
        /// Makes the first Update write both properties even when the evaluated values equal the
        /// zero defaults of the cache fields.
        /// </summary>
        bool isFirst;
        float core;
        float twist;

        public PolarTransformEffect(Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.PolarTransformEffect item) : base(devices)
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

            // Both values are evaluated at the item-relative frame, using the item's length in
            // frames and the frame rate.
            var coreValue = (float)item.CoreWidth.GetValue(frame, length, fps);
            var twistValue = (float)item.TwistAngle.GetValue(frame, length, fps);

            if (isFirst || this.core != coreValue)
            {
                effect.Core = coreValue;
            }
            if (isFirst || this.twist != twistValue)
            {
                effect.Twist = twistValue;
            }
            isFirst = false;
            this.core = coreValue;
            this.twist = twistValue;

            return effectDescription.DrawDescription;
        }

        protected override void ClearEffectChain()
        {
            if (effect != null) effect.SetInput(0, null, true);
        }

        protected override ID2D1Image CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            effect = new CustomEffects.PolarTransform(devices);
            // When the custom effect reports that it is not enabled, it is disposed and null is
            // returned instead of an output image, and setInput and ClearEffectChain then skip the
            // null effect.
            if(!effect.IsEnabled)
            {
                effect.Dispose();
                effect = null!;
                return null!;
            }

            disposer.Collect(effect);

            var output = effect.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            if(effect != null)
            {
                effect.SetInput(0, input, true);
            }
        }
    }
}
