/*
 * Pitch-shifts audio by the given rate with the NWaves pitch shifter in phase-locking
 * phase-vocoder mode, processed in blocks by the base class. The item constructor takes the rate
 * from the item's pitch value.
 */
using NWaves.Operations.Tsm;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class PhaseVocoderPhaseLockingPitchShiftEffect : NWaveFilterEffectBase<NWaves.Effects.PitchShiftEffect>
    {
        public PhaseVocoderPhaseLockingPitchShiftEffect(double rate)
            : base(new NWaves.Effects.PitchShiftEffect(rate, 1024, 32, TsmAlgorithm.PhaseVocoderPhaseLocking))
        {
        }

        public PhaseVocoderPhaseLockingPitchShiftEffect(Project.Effects.Audio.PitchEffect item)
            : this(item.PitchValue.Rate)
        {
        }
    }
}
