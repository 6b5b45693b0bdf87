/*
 * Applies per-channel gamma correction to a clip through a Direct2D GammaTransfer effect.
 * CreateEffect creates the effect and returns its output, setInput passes the clip image to it,
 * and Update reads the animated gamma and channel values for the current frame. Each channel value
 * is multiplied by gamma, and the exponents are rewritten only on the first call or when one of
 * those products changes.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class GammaCorrectionEffect : VideoEffectProcessorBase
    {
        Project.Effects.GammaCorrectionEffect item;
        bool isFirst;
        double red;
        double green;
        double blue;
        GammaTransfer effect;

        public GammaCorrectionEffect(IGraphicsDevicesAndContext devices, Project.Effects.GammaCorrectionEffect item) : base(devices)
        {
            this.item = item;
            isFirst = true;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new GammaTransfer(devices.DeviceContext);
            disposer.Collect(effect);

            var output = effect.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            effect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Passing null through SetInput detaches the clip image from the GammaTransfer effect.
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var gamma = item.Gamma.GetValue(frame, length, fps);
            // With gamma 2 and a red value of 1, red becomes 2 and the red exponent below becomes
            // 0.5.
            var red = item.Red.GetValue(frame, length, fps) * gamma;
            var green = item.Green.GetValue(frame, length, fps) * gamma;
            var blue = item.Blue.GetValue(frame, length, fps) * gamma;
            if (isFirst || this.red != red || this.green != green || this.blue != blue)
            {
                // The exponents are reciprocals of the channel products, while alpha uses the
                // reciprocal of gamma alone.
                effect.RedExponent = 1f / (float)red;
                effect.GreenExponent = 1f / (float)green;
                effect.BlueExponent = 1f / (float)blue;
                effect.AlphaExponent = 1f / (float)gamma;
            }

            isFirst = false;

            this.red = red;
            this.green = green;
            this.blue = blue;

            return effectDescription.DrawDescription;
        }
    }
}
