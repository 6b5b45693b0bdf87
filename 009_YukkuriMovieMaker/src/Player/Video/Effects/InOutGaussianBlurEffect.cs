/*
 * Blurs an item with a Direct2D Gaussian blur whose standard deviation GetEasingValue moves from
 * Value at the item's edge to 0 outside the in/out windows. CreateEffect builds the blur and
 * returns its output as the image drawn, setInput feeds the item's image into it, and Update
 * writes a deviation only when it changed.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, a Gaussian blur of Value.
    /// </summary>
    class InOutGaussianBlurEffect : InOutEffectBase<Project.Effects.InOutGaussianBlurEffect>
    {
        GaussianBlur? blur;
        /// <summary>
        /// Makes the first Update set the deviation even when it equals the default held in value.
        /// </summary>
        bool isFirst = true;
        double value;

        public InOutGaussianBlurEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutGaussianBlurEffect item) : base(devices, item)
        {
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            blur = new GaussianBlur(devices.DeviceContext);
            disposer.Collect(blur);
            var output = blur.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            blur?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // A negative eased result is held at 0.
            var value = Math.Max(0, GetEasingValue(effectDescription, item.Value, 0));
            if (isFirst || this.value != value)
                blur!.StandardDeviation = (float)value;
            isFirst = false;
            this.value = value;
            return effectDescription.DrawDescription;
        }
    }
}
