/*
 * Pitch shift that keeps duration, built on the NWaves phase-locking phase vocoder. The base class
 * calls UpdateFilter for each block, and the shift is set from the pitch value at that block's
 * center.
 */
using NWaves.Audio;
using NWaves.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Project.Effects.Audio;
using System.Linq;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    /// <summary>
    /// 可変ピッチシフト効果。音声の時間長さは変わらない。
    /// </summary>
    class VariablePhaseVocoderPhaseLockingPitchShiftEffect : NWaveFilterEffectBase<PitchShiftEffect>
    {
        IPichValue pitchValue;
        TimeSpan itemDuration;

        public VariablePhaseVocoderPhaseLockingPitchShiftEffect(IPichValue pitchValue, TimeSpan itemDuration)
            : base(new PitchShiftEffect(1, 1024, 32, NWaves.Operations.Tsm.TsmAlgorithm.PhaseVocoderPhaseLocking))
        {
            this.pitchValue = pitchValue;
            this.itemDuration = itemDuration;
        }

        protected override void UpdateFilter(PitchShiftEffect filter, long blockCenterPosition)
        {
            // ブロックの中心でピッチを求める
            var totalSamples = (long)(Input.Hz * itemDuration.TotalSeconds);
            // The interleaved stereo position is halved to a frame index and clamped to the item
            // length. For example, at 48000 Hz and 3 s, totalSamples is 144000, and a center of
            // 100000 gives frame 50000.
            var position2 = Math.Clamp(blockCenterPosition / 2, 0L, Math.Max(0L, totalSamples));

            filter.Shift = PitchEffect.NormalizeRate(pitchValue.GetRate(position2, totalSamples, Input.Hz));
        }
    }
}
