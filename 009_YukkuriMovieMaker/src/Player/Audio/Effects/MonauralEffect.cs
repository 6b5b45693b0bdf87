/*
 * Mixes each interleaved left/right pair into a single value and writes it to both channels,
 * weighted by an animated left/right ratio given in percent.
 */
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class MonauralEffect : EffectBase
    {
        private readonly Project.Effects.Audio.MonauralEffect item;
        private readonly TimeSpan duration;
        private long position = 0;

        public MonauralEffect(Project.Effects.Audio.MonauralEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;
        }

        public override int Hz => Input.Hz;

        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var readSize = Input.Read(destBuffer, offset, count);
            var frameDuration = (long)(Input.Hz * duration.TotalSeconds);
            for (var i = 0; i < readSize; i += 2)
            {
                // The ratio is looked up once per frame, at (position + i) / 2, and divided by
                // 100.
                var rate = item.LRRatio.GetValue((position + i) / 2, frameDuration, Input.Hz) / 100;
                var l = destBuffer[offset + i];
                var r = destBuffer[offset + i + 1];
                // At rate 0 the result is (l + r) / 2. At rate 1 (ratio 100) it is r alone, and at
                // rate -1 it is l alone. Rate 0.5 gives 0.25l + 0.75r.
                var value = (float)((l * (1 - rate)) + r * (1 + rate)) / 2;
                destBuffer[offset + i] = value;
                destBuffer[offset + i + 1] = value;
            }
            // position counts interleaved samples, the same unit that seek receives.
            position += readSize;
            return readSize;
        }

        protected override void seek(long position)
        {
            this.position = position;
            Input.Seek(position);
        }
    }
}
