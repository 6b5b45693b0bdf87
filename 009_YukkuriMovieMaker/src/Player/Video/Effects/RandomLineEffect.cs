/*
 * Drives a RandomLineCustomEffect from a project item. It creates the effect, or none when the
 * effect is unavailable, and connects the current input as the effect's only input. On each Update
 * it evaluates the item's animated values for the frame and sends them to the effect. Fields cache
 * the last values sent so that only changes are pushed, and isFirst forces every value through on
 * the first Update.
 */
using System;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class RandomLineEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.RandomLineEffect item;
        readonly ID2D1DeviceContext deviceContext;
        RandomLineCustomEffect? effect;
        bool isFirst;
        float progress;
        float lines;
        float randomness;
        float axisOrigin;
        float axisSize;
        bool isVertical;

        public RandomLineEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.RandomLineEffect item) : base(devices)
        {
            this.item = item;
            deviceContext = devices.DeviceContext;
            isFirst = true;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new RandomLineCustomEffect(devices);
            // An unusable effect is disposed and null is returned; this.effect stays null, so
            // Update then returns the draw description untouched.
            if (!effect.IsEnabled)
            {
                effect.Dispose();
                return null;
            }
            disposer.Collect(effect);
            this.effect = effect;
            var image = effect.Output;
            disposer.Collect(image);
            return image;
        }

        protected override void setInput(ID2D1Image input)
        {
            effect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            effect?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var drawDescription = effectDescription.DrawDescription;
            if (IsPassThroughEffect || effect is null)
            {
                return drawDescription;
            }

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // Each value falls back when its animation yields NaN: progress 50 becomes 0.5, lines
            // becomes 4000, and randomness 100 becomes 1.
            var progress = GetValue(item.Progress, frame, length, fps, 50) / 100;
            // Rounds halves away from zero and never goes below 1: 2.5 becomes 3, and 0.4 becomes
            // 1.
            var lines = MathF.Max(1, MathF.Round(GetValue(item.Lines, frame, length, fps, 4000), MidpointRounding.AwayFromZero));
            var randomness = GetValue(item.Randomness, frame, length, fps, 100) / 100;
            var isVertical = item.Direction == Transition.RandomLineDirection.Vertical;

            if (isFirst)
            {
                // The seed is set once, from the low 16 bits of the item's hash divided by 65536,
                // giving a value in [0, 1); a hash of 0x12345 gives 0x2345 / 65536 ≈ 0.138.
                effect.Seed = (item.GetHashCode() & 0xffff) / 65536f;
            }
            // Values equal to the cached ones are not resent.
            if (isFirst || this.progress != progress)
            {
                effect.Progress = progress;
            }
            if (isFirst || this.lines != lines)
            {
                effect.Lines = lines;
            }
            if (isFirst || this.randomness != randomness)
            {
                effect.Randomness = randomness;
            }
            if (isFirst || this.isVertical != isVertical)
            {
                effect.IsVertical = isVertical;
            }

            // The axis range needs the input's local bounds, so it is computed and sent only while
            // an input is set; otherwise the cached axis values are left as they were.
            if (input is not null)
            {
                var (axisOrigin, axisSize) = RandomLineCustomEffect.CalculateAxisRange(deviceContext.GetImageLocalBounds(input), isVertical, effectDescription.ScreenSize);
                if (isFirst || this.axisOrigin != axisOrigin)
                {
                    effect.AxisOrigin = axisOrigin;
                }
                if (isFirst || this.axisSize != axisSize)
                {
                    effect.AxisSize = axisSize;
                }
                this.axisOrigin = axisOrigin;
                this.axisSize = axisSize;
            }

            // The cache is refreshed after sending, so the next frame compares against what the
            // effect now holds.
            isFirst = false;
            this.progress = progress;
            this.lines = lines;
            this.randomness = randomness;
            this.isVertical = isVertical;

            return drawDescription;
        }

        /// <summary>
        /// Evaluates the animation at the frame and substitutes the fallback for NaN.
        /// </summary>
        static float GetValue(Animation animation, int frame, int length, int fps, double fallback)
        {
            var value = (float)animation.GetValue(frame, length, fps);
            return float.IsNaN(value) ? (float)fallback : value;
        }
    }
}
