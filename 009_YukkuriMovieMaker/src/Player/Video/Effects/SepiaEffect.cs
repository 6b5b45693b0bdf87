/*
 * Blends a sepia version of the image with the untouched original. CreateEffect builds the chain:
 * input 0 of the cross-fade is the sepia output, and setInput sends the source image both into the
 * sepia effect and into input 1 of the cross-fade. Update converts the percentage values into
 * effect properties, writing each one only when it changes.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Direct2D sepia of SepiaIntensity, cross-faded with the original by Strength percent.
    /// </summary>
    class SepiaEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.SepiaEffect item;
        Sepia? sepia;
        CrossFade? crossFade;
        /// <summary>
        /// Makes the first Update write both properties, whatever the cached zeros say.
        /// </summary>
        bool isFirst = true;
        double strength, intensity;

        public SepiaEffect(IGraphicsDevicesAndContext devices, Project.Effects.SepiaEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            sepia = new Sepia(devices.DeviceContext);
            disposer.Collect(sepia);
            crossFade = new CrossFade(devices.DeviceContext);
            disposer.Collect(crossFade);
            using (var sepiaOutput = sepia.Output)
                crossFade.SetInput(0, sepiaOutput, true);
            var output = crossFade.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            sepia?.SetInput(0, input, true);
            // The same image feeds both branches, so the weight mixes the sepia and original
            // versions of one frame.
            crossFade?.SetInput(1, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
            // Unhooks the sepia output from the cross-fade once the input has been cleared.
            crossFade?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var strength = item.Strength.GetValue(frame, length, fps);
            var intensity = item.SepiaIntensity.GetValue(frame, length, fps);
            if (isFirst || this.intensity != intensity)
                sepia!.Intensity = (float)Math.Clamp(intensity / 100, 0, 1);
            // Weight is the share of input 0, the sepia image.
            if (isFirst || this.strength != strength)
                crossFade!.Weight = (float)Math.Clamp(strength / 100, 0, 1);
            // The values are cached after both checks, so the next frame compares against what was
            // applied.
            isFirst = false;
            this.strength = strength;
            this.intensity = intensity;
            return effectDescription.DrawDescription;
        }
    }
}
