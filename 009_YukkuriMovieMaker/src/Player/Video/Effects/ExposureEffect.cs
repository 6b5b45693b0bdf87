/*
 * Wraps the Direct2D Exposure effect and sets its exposure from the item's animated Value each
 * frame. CreateEffect makes the effect, setInput wires the image into it, and Update writes the
 * property only on the first call or when the value differs from the last frame.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Direct2D exposure: Value in percent, 100 being one stop.
    /// </summary>
    class ExposureEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.ExposureEffect item;
        Exposure? effect;
        /// <summary>
        /// Forces the first write, since the cached value starts at 0 and a real 0 would otherwise
        /// be skipped.
        /// </summary>
        bool isFirst = true;
        double value;

        public ExposureEffect(IGraphicsDevicesAndContext devices, Project.Effects.ExposureEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new Exposure(devices.DeviceContext);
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
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // Update relies on CreateEffect having run, because effect is dereferenced with !
            // below.
            var value = item.Value.GetValue(effectDescription.ItemPosition.Frame, effectDescription.ItemDuration.Frame, effectDescription.FPS);
            if (isFirst || this.value != value)
                effect!.ExposureValue = (float)(value / 100);
            isFirst = false;
            this.value = value;
            return effectDescription.DrawDescription;
        }
    }
}
