/*
 * Drives a BorderBlur node for an in/out effect. CreateEffect builds the node and hands its output
 * to the base class. Each Update feeds it an eased, non-negative blur amount, and changes the node
 * only when that amount changes.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.Primitive;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class InOutBorderBlurEffect : InOutEffectBase<Project.Effects.InOutBorderBlurEffect>
    {
        BorderBlur borderBlur = null!;
        double value;

        /// <summary>
        /// Forces the first Update to set Blur even when the eased value equals the default 0
        /// already held in value.
        /// </summary>
        bool isFirstEffect = true;

        public InOutBorderBlurEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutBorderBlurEffect item) : base(devices, item)
        {
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            borderBlur = new BorderBlur(devices);
            disposer.Collect(borderBlur);
            return borderBlur.Output;
        }

        protected override void setInput(ID2D1Image input)
        {
            borderBlur?.SetInput(input);
        }

        protected override void ClearEffectChain()
        {
            base.ClearInput();
            borderBlur?.ClearEffectChain();
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var cache = effectDescription.DrawDescription;

            // Eased values below zero are clamped to 0, so an easing that overshoots below zero
            // leaves the border unblurred.
            var value = Math.Max(0, GetEasingValue(effectDescription, item.Value, .0));

            if (isFirstEffect || this.value != value)
            {
                borderBlur.Blur = (float)value;
            }

            isFirstEffect = false;

            this.value = value;

            return cache;
        }
    }
}
