/*
 * Tints an item toward a single color through the Monocolorization custom Direct2D effect, with an
 * animated strength and an option to keep brightness. CreateEffect builds the effect. Update
 * evaluates the item's settings at the current frame and writes them to the effect only on the
 * first call or when one of them has changed since the previous call.
 */
using System.Windows.Media;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Monocolorization;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class MonocolorizationEffect : VideoEffectProcessorBase
    {
        private readonly Project.Effects.MonocolorizationEffect item;
        private bool isFirstUpdate;

        /// <summary>
        /// Settings from the previous Update, compared so that unchanged values are not written to
        /// the effect again.
        /// </summary>
        double strength;
        bool keepBrightness;
        Color color;

        private Monocolorization? solidColorize;

        public MonocolorizationEffect(IGraphicsDevicesAndContext devices, Project.Effects.MonocolorizationEffect item) : base(devices)
        {
            this.item = item;
            isFirstUpdate = true;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            solidColorize = new Monocolorization(devices);
            // If the effect cannot be enabled it is disposed and solidColorize stays null;
            // setInput and ClearEffectChain then do nothing because of the ?. calls.
            if (!solidColorize.IsEnabled)
            {
                solidColorize.Dispose();
                solidColorize = null;
                return null;
            }

            disposer.Collect(solidColorize);

            var output = solidColorize.Output;
            disposer.Collect(output);

            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            solidColorize?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            solidColorize?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // A pass-through effect returns the description unchanged and never touches the
            // effect.
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var color = item.Color;
            var strength = item.Strength.GetValue(frame, length, fps);
            var keepBrightness = item.KeepBrightness;


            if (isFirstUpdate
                || this.color != color
                || this.strength != strength
                || this.keepBrightness != keepBrightness)
            {
                // Strength is a percentage mapped to 0..1, so 50 gives 0.5. The color is converted
                // to premultiplied-alpha floats: RGBA (255, 128, 0, 128) becomes about (0.502,
                // 0.252, 0, 0.502).
                solidColorize!.Strength = (float)strength / 100.0f;
                solidColorize!.Color = new(color.R / 255.0f * color.A / 255.0f, color.G / 255.0f * color.A / 255.0f, color.B / 255.0f * color.A / 255.0f, color.A / 255.0f);
                solidColorize!.KeepBrightness = keepBrightness;
            }

            isFirstUpdate = false;

            this.color = color;
            this.strength = strength;
            this.keepBrightness = keepBrightness;

            return effectDescription.DrawDescription;
        }
    }
}
