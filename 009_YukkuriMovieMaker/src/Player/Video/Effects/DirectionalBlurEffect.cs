/*
 * Blurs the input along one direction, taking strength, angle and border mode from the item's
 * animated values. A single Direct2D directional blur provides the returned output. Update
 * recomputes the values each frame and writes them to the effect only when one of them has
 * changed.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class DirectionalBlurEffect : VideoEffectProcessorBase
    {
        private readonly Project.Effects.DirectionalBlurEffect item;
        private bool isFirst;
        private bool isHardBorderMode;
        private double deviation;
        private double angle;

        private DirectionalBlur? effect;

        public DirectionalBlurEffect(IGraphicsDevicesAndContext devices, Project.Effects.DirectionalBlurEffect item) : base(devices)
        {
            this.item = item;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var deviation = item.StandardDeviation.GetValue(frame, length, fps);
            var angle = item.Angle.GetValue(frame, length, fps);
            var isHardBorderMode = item.IsHardBorderMode;

            // All four properties are written together when any one changes, and the cached values
            // are updated at the same time.
            if (isFirst || this.deviation != deviation || this.angle != angle || this.isHardBorderMode != isHardBorderMode)
            {
                isFirst = false;
                this.deviation = deviation;
                this.angle = angle;
                this.isHardBorderMode = isHardBorderMode;
                effect!.StandardDeviation = (float)deviation;
                // The angle is negated and offset by 90 degrees, so 0 becomes 90, 90 becomes 0 and
                // 30 becomes 60.
                effect.Angle = (float)(-angle + 90);
                effect.BorderMode = isHardBorderMode ? BorderMode.Hard : BorderMode.Soft;
                effect.Optimization = DirectionalBlurOptimization.Quality;
            }

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// Detaches the input through the base SetInput with null rather than touching the effect
        /// directly.
        /// </summary>
        protected override void ClearEffectChain()
        {
            SetInput(null);
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new DirectionalBlur(devices.DeviceContext);
            disposer.Collect(effect);
            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }
        /// <summary>
        /// The image goes straight into the single blur effect's only input.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
            effect?.SetInput(0, input, true);
        }
    }
}
