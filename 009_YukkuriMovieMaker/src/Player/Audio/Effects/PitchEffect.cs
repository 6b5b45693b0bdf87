/*
 * Wraps one of two pitch processors, chosen by algorithm, and forwards reading, seeking, Hz,
 * Duration, Input and disposal to it.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class PitchEffect : EffectBase
    {
        private readonly IAudioEffectProcessor effect;

        public PitchEffect(double rate, Project.Effects.Audio.TimeStretchAlgorithm algorithm)
        {
            // Only PhaseVocoderPhaseLocking selects the phase-vocoder shifter. Every other
            // algorithm builds the SOLA effect with 1 and the rate.
            effect = algorithm switch
            {
                Project.Effects.Audio.TimeStretchAlgorithm.PhaseVocoderPhaseLocking => new PhaseVocoderPhaseLockingPitchShiftEffect(rate),
                _ => new SolaTimeStretchEffect(1, rate),
            };
        }

        public PitchEffect(Project.Effects.Audio.PitchEffect item)
            : this(Math.Clamp(item.PitchValue.Rate, 0, 16), item.Algorithm)
        {
        }

        /// <summary>
        /// Clamps a pitch rate to 0 through 16, the range the processors accept.
        /// </summary>
        public static double NormalizeRate(double rate) => Math.Clamp(rate, 0, 16);

        public override int Hz => effect.Hz;
        public override long Duration => effect.Duration;
        public override IAudioStream Input
        {
            // Input is stored on the inner processor, so setting it here connects the source
            // directly to that processor.
            get => effect.Input;
            set
            {
                effect.Input = value;
            }
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            return effect.Read(destBuffer, offset, count);
        }

        protected override void seek(long position)
        {
            effect.Seek(position);
        }

        protected override void Dispose(bool disposing)
        {
            // The inner processor is disposed before the base disposal runs.
            effect.Dispose();
            base.Dispose(disposing);
        }
    }
}
