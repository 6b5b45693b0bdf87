/*
 * Configures the NWaves robot effect from the project item's FFT size and hop size settings. The
 * base class handles the rest of processing and wet/dry mixing.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class RobotEffect : WetDryNWavesOnlineEffectFilterEffectBase<global::NWaves.Effects.RobotEffect>
    {
        global::YukkuriMovieMaker.Project.Effects.Audio.RobotEffect item;

        public RobotEffect(global::YukkuriMovieMaker.Project.Effects.Audio.RobotEffect item, TimeSpan duration) : base(item, duration)
        {
            this.item = item;
        }

        protected override global::NWaves.Effects.RobotEffect CreateFilter()
        {
            // Example: FftSize 10 scales the range by 2^2, giving 140 to 540. HopSize 25 gives t =
            // 0.75, so the first argument is 440 and the FFT size is 1024. Larger HopSize values
            // move the result toward the minimum.
            var minFreq = 35d * Math.Pow(2, item.FftSize - 8);
            var maxFreq = 135d * Math.Pow(2, item.FftSize - 8);
            var t = 1.0 - item.HopSize / 100d;
            var freq = (int)(minFreq + (maxFreq - minFreq) * t);
            var fftSize = (int)Math.Pow(2, item.FftSize);
            return new global::NWaves.Effects.RobotEffect(freq, fftSize);
        }
    }
}
