/*
 * Applies Direct2D's Sharpen effect to a clip. CreateEffect builds the single effect and returns
 * its output, setInput feeds the clip to it, and Update writes the animated sharpness and
 * threshold only when either has changed since the last call.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class SharpenEffect : VideoEffectProcessorBase
    {
        Project.Effects.SharpenEffect item;

        public SharpenEffect(IGraphicsDevicesAndContext devices, Project.Effects.SharpenEffect item) : base(devices)
        {
            this.item = item;
            // Forces the first Update to write both properties even when they equal the zero
            // defaults.
            isFirst = true;
        }

        Vortice.Direct2D1.Effects.Sharpen? effect;
        bool isFirst;
        double sharpness;
        double threshold;

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new Vortice.Direct2D1.Effects.Sharpen(devices.DeviceContext);
            disposer.Collect(effect);
            var result = effect.Output;
            disposer.Collect(result);
            return result;
        }

        protected override void setInput(ID2D1Image input)
        {
            effect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Clearing goes through the base SetInput with null rather than calling setInput
            // directly.
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            int frame = effectDescription.ItemPosition.Frame;
            int length = effectDescription.ItemDuration.Frame;
            int fps = effectDescription.FPS;
            var sharpness = item.Sharpness.GetValue(frame, length, fps);
            // Threshold is kept as a percentage, so 50 becomes 0.5 before it is compared and
            // cached.
            var threshold = item.Threshold.GetValue(frame, length, fps) / 100;

            if (isFirst || this.sharpness != sharpness || this.threshold != threshold)
            {
                // Relies on CreateEffect having created the effect before the first Update.
                effect!.Sharpness = (float)sharpness;
                effect.Threshold = (float)threshold;
            }

            isFirst = false;
            this.sharpness = sharpness;
            this.threshold = threshold;
            return effectDescription.DrawDescription;
        }
    }
}
