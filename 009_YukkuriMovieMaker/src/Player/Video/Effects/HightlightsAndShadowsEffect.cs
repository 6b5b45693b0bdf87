/*
 * Adjusts the input's highlights and shadows through Direct2D's built-in HighlightsAndShadows
 * effect. CreateEffect makes the single effect, fixes its clarity and mask blur radius, and
 * returns its output. setInput connects the input. Update turns the item's percentage values into
 * fractions and writes them on the first call or when either one changes.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class HightlightsAndShadowsEffect : VideoEffectProcessorBase
    {
        private readonly YukkuriMovieMaker.Project.Effects.HightlightsAndShadowsEffect item;

        /// <summary>
        /// Makes the first Update write both values even if they equal the fields' defaults of 0.
        /// </summary>
        private bool isFirst;
        private double highlights;
        private double shadows;

        private Vortice.Direct2D1.Effects.HighlightsAndShadows? effect;

        public HightlightsAndShadowsEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.HightlightsAndShadowsEffect item) : base(devices)
        {
            this.item = item;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // Percent to fraction: 50 becomes 0.5, and shadows are converted the same way.
            var highlights = item.Highlights.GetValue(frame, length, fps) / 100d;
            var shadows = item.Shadows.GetValue(frame, length, fps) / 100d;

            // If either value changed, both are written together.
            if (isFirst || this.highlights != highlights || this.shadows != shadows)
            {
                effect!.Highlights = (float)highlights;
                effect!.Shadows = (float)shadows;
            }

            isFirst = false;
            this.highlights = highlights;
            this.shadows = shadows;

            return effectDescription.DrawDescription;
        }

        protected override void ClearEffectChain()
        {
            effect?.SetInput(0, null, true);
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new(devices.DeviceContext);
            disposer.Collect(effect);
            // Clarity and MaskBlurRadius are fixed at 0 and are not driven by the item.
            effect.Clarity = 0;
            effect.MaskBlurRadius = 0;
            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            // This call does nothing if the effect has not been created yet.
            effect?.SetInput(0, input, true);
        }
    }
}
