/*
 * Applies a single halftone effect to the source image and turns the item's animated percentages
 * and WPF color into the effect's float parameters. CreateEffect creates the effect, or returns
 * null when it is unavailable. setInput and ClearEffectChain connect and disconnect the source.
 * Update sends all halftone parameters whenever any one of them changed since the previous call.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class HalfToneEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.HalfToneEffect item;
        /// <summary>
        /// Makes the first Update write every parameter, whatever the cached defaults hold.
        /// </summary>
        bool isFirstUpdate;
        /// <summary>
        /// Raw values from the last Update, cached before the division by 100 that is applied when
        /// they are written.
        /// </summary>
        double size;
        double distance;
        double strength;
        System.Windows.Media.Color color;
        HalfToneLayout layout;

        HalfTone? halfToneEffect;

        public HalfToneEffect(IGraphicsDevicesAndContext devices, Project.Effects.HalfToneEffect item) : base(devices)
        {
            this.item = item;
            isFirstUpdate = true;
        }

        protected override Vortice.Direct2D1.ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            halfToneEffect = new(devices);

            // When the halftone is unavailable, the effect is disposed and null is returned, so
            // setInput and ClearEffectChain skip it through their null checks.
            if (!halfToneEffect.IsEnabled)
            {
                halfToneEffect.Dispose();
                halfToneEffect = null;
                return null;
            }

            this.disposer.Collect(halfToneEffect);

            var image = halfToneEffect.Output;

            this.disposer.Collect(image);
            return image;
        }
        protected override void setInput(Vortice.Direct2D1.ID2D1Image input)
        {
            halfToneEffect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            halfToneEffect?.SetInput(0, null, true);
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

            var newColor = item.Color;
            var newDistance = item.Distance.GetValue(frame, length, fps);
            var newSize = item.Size.GetValue(frame, length, fps);
            var newStrength = item.Strength.GetValue(frame, length, fps);
            var newLayout = item.Layout;

            // A change in any single value rewrites all five halftone parameters together.
            if (isFirstUpdate
                || size != newSize
                || distance != newDistance
                || color != newColor
                || strength != newStrength
                || layout != newLayout)
            {
                halfToneEffect!.Distance = (float)newDistance;
                // Size and strength are percentages: 50 becomes 0.5.
                halfToneEffect.Size = (float)newSize / 100;
                halfToneEffect.Strength = (float)newStrength / 100;
                // Converts 0–255 channels to premultiplied floats: (R 255, G 128, B 0, A 128)
                // becomes about (0.502, 0.252, 0, 0.502).
                halfToneEffect.Color = new(
                   newColor.R / 255f * (newColor.A / 255f),
                   newColor.G / 255f * (newColor.A / 255f),
                   newColor.B / 255f * (newColor.A / 255f),
                   newColor.A / 255f);
                halfToneEffect.Mode = (int)newLayout;
            }

            // The cache is updated after the comparison, so later frames skip unchanged
            // parameters.
            isFirstUpdate = false;
            color = newColor;
            size = newSize;
            distance = newDistance;
            strength = newStrength;
            layout = newLayout;

            return effectDescription.DrawDescription;
        }
    }
}
