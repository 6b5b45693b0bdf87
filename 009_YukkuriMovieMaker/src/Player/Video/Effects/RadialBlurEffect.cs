/*
 * Feeds an item's animated blur amount and center position, plus its hard-border flag, into a
 * custom radial blur Direct2D effect. CreateEffect builds the effect and returns its output image,
 * or null when the custom effect is not enabled. setInput attaches the upstream image to input 0,
 * and ClearEffectChain detaches it. Update evaluates the settings for the current frame and
 * compares them with the values cached from the previous call, writing each effect property only
 * when it changed.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;


namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class RadialBlurEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.RadialBlurEffect Item;

        CustomEffects.RadialBlur effect;

        /// <summary>
        /// Makes the first Update write every property regardless of the zero and false defaults of
        /// the cache fields.
        /// </summary>
        bool isFirst;
        double blur;
        double x, y;
        bool isHardBorder;

        public RadialBlurEffect(Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.RadialBlurEffect item) : base(devices)
        {
            this.Item = item;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect) return effectDescription.DrawDescription;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var blurValue = Item.Blur.GetValue(frame, length, fps);
            var xValue = Item.X.GetValue(frame, length, fps);
            var yValue = Item.Y.GetValue(frame, length, fps);
            // The hard-border mode is a plain setting rather than an animated one, so it is read
            // directly instead of being evaluated per frame.
            var isHardBorderValue = Item.IsHardBorderMode;

            if (isFirst || this.blur != blurValue)
            {
                effect.Blur = (float)blurValue;
            }
            // X and Y are compared and written independently, so moving only one of them touches a
            // single effect property.
            if (isFirst || this.x != xValue)
            {
                effect.X = (float)xValue;
            }            if (isFirst || this.y != yValue)
            {
                effect.Y = (float)yValue;
            }
            if (isFirst || this.isHardBorder != isHardBorderValue)
            {
                effect.IsHardBorder = isHardBorderValue;
            }
            isFirst = false;
            this.blur = blurValue;
            this.x = xValue;
            this.y = yValue;
            this.isHardBorder = isHardBorderValue;

            return effectDescription.DrawDescription;
        }

        protected override void ClearEffectChain()
        {
            if (effect != null) effect.SetInput(0, null, true);
        }

        protected override ID2D1Image CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            effect = new CustomEffects.RadialBlur(devices);
            if(!effect.IsEnabled)
            {
                effect.Dispose();
                effect = null!;
                return null!;
            }

            // The effect and its output are both handed to the disposer so they are released
            // through it.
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
