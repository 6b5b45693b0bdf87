
/*
 * Base for the SOLA effects. It caps the sample rate the subclasses see: inputs above
 * MaxSampleRate are read through a resampler that is created on first use, and Hz reports that
 * capped rate.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    abstract class SolaEffectBase : EffectBase
    {
        internal const int MaxSampleRate = 192000;

        private IAudioStream? input;
        private Resampler? downsampler;

        public override IAudioStream Input
        {
            get => input;
            set
            {
                // Replacing the input drops the old resampler. The next Source access then builds
                // a new one bound to the new input.
                input = value;
                downsampler?.Dispose();
                downsampler = null;
            }
        }

        /// <summary>
        /// Input at or below 192000 Hz passes straight through. A higher rate is read from the
        /// resampler at 192000 Hz.
        /// </summary>
        protected IAudioStream Source => Input.Hz > MaxSampleRate
            ? downsampler ??= new Resampler(MaxSampleRate) { Input = Input }
            : Input;

        public override int Hz => Source.Hz;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                downsampler?.Dispose();

            base.Dispose(disposing);
        }
    }
}
