/*
 * Wraps the Direct2D invert effect: CreateEffect builds it and returns its output as the image
 * drawn, setInput feeds the item's image into it, and ClearEffectChain detaches that input. Update
 * leaves position, zoom and opacity as they are, since all the work is done in the image.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Direct2D invert: inverts the colours, keeping alpha.
    /// </summary>
    class InvertEffect : VideoEffectProcessorBase
    {
        Invert? effect;

        public InvertEffect(IGraphicsDevicesAndContext devices) : base(devices)
        {
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new Invert(devices.DeviceContext);
            disposer.Collect(effect);
            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            effect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Setting null detaches the input image from the effect.
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            return effectDescription.DrawDescription;
        }
    }
}
