/*
 * Changes speed without resampling pitch by wrapping inner effects. With Sola it uses one
 * SolaTimeStretchEffect; otherwise it pairs a phase-vocoder pitch shift with a PlaybackRateEffect.
 * Input is routed to the first effect in the chain (inputEffect), while reads, seeks and Duration
 * go through the last (outputEffect). The rate is a percentage and is divided by 100 before the
 * chain is built. Inner effects are registered with disposer.
 */
using YukkuriMovieMaker.Project.Effects.Audio;
using TimeStretchEffect_ = YukkuriMovieMaker.Project.Effects.Audio.TimeStretchEffect;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class TimeStretchEffect : EffectBase
    {
        /// <summary>
        /// Kept as a percentage only for the bypass checks in read and seek.
        /// </summary>
        readonly double rate;
        IAudioEffectProcessor inputEffect;
        IAudioEffectProcessor outputEffect;

        public override int Hz => Input.Hz;
        public override long Duration => outputEffect.Duration;
        /// <summary>
        /// This wrapper has no input of its own, so getting or setting Input goes to the head of
        /// the chain.
        /// </summary>
        public override IAudioStream Input
        {
            get
            {
                return inputEffect.Input;
            }
            set
            {
                inputEffect.Input = value;
            }
        }

        public TimeStretchEffect(double rate, TimeStretchAlgorithm algorithm)
        {
            this.rate = rate;
            CreateEffect(rate / 100, algorithm);
        }
        public TimeStretchEffect(TimeStretchEffect_ item)
            : this(item.Rate, item.Algorithm)
        {
        }
        void CreateEffect(double rate, TimeStretchAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case TimeStretchAlgorithm.Sola:
                    {
                        // A single effect serves as both ends of the chain.
                        inputEffect = outputEffect = new SolaTimeStretchEffect(rate, 1);
                        disposer.Collect(inputEffect);
                    }
                    break;
                case TimeStretchAlgorithm.PhaseVocoderPhaseLocking:
                default:
                    {
                        // The sign decides which stage comes first. In each order the pitch shift
                        // factor is the reciprocal of the speed factor, e.g. 2 pairs with 0.5.
                        if (rate < 0)
                        {
                            inputEffect = new PlaybackRateEffect(rate);
                            // The object initializer wires the chain so that the second stage
                            // reads from the first.
                            outputEffect = new PhaseVocoderPhaseLockingPitchShiftEffect(1 / rate) { Input = inputEffect };
                        }
                        else
                        {
                            inputEffect = new PhaseVocoderPhaseLockingPitchShiftEffect(1 / rate);
                            outputEffect = new PlaybackRateEffect(rate) { Input = inputEffect };
                        }

                        // Both stages are registered so they are disposed along with this effect.
                        disposer.Collect(inputEffect);
                        disposer.Collect(outputEffect);
                    }
                    break;
            }
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Rate is a percentage, so 100 is normal speed and passes the input through unchanged.
            // Other values go through the chain.
            if (rate == 100)
            {
                return Input.Read(destBuffer, offset, count);
            }
            return outputEffect.Read(destBuffer, offset, count);
        }
        protected override void seek(long position)
        {
            // Uses the same bypass condition as read so that seek and read always act on the same
            // stream.
            if (rate == 100)
            {
                Input.Seek(position);
                return;
            }
            outputEffect.Seek(position);
        }
    }
}
