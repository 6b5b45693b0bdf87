/*
 * Attenuates one channel of interleaved stereo audio according to an animated pan value in
 * percent, leaving the other channel at full level.
 */
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class PanEffect : EffectBase
    {
        private readonly Project.Effects.Audio.PanEffect item;
        private readonly TimeSpan duration;
        private long current = 0;

        public PanEffect(Project.Effects.Audio.PanEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;
        }

        public override int Hz => Input.Hz;
        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var frameDuration = (long)(Hz * duration.TotalSeconds);
            var readSize = Input.Read(destBuffer, offset, count);
            for (int i = 0; i < readSize / 2; i++)
            {
                var framePosition = current / 2 + i;
                var pan = item.Pan.GetValue(framePosition, frameDuration, Hz);
                // The multipliers are capped at 1. Pan 50 gives left 0.5 and right 1; pan -100
                // gives left 1 and right 0.
                destBuffer[offset + i * 2] *= (float)Math.Min(1 - pan / 100, 1);
                destBuffer[offset + i * 2 + 1] *= (float)Math.Min(1 + pan / 100, 1);
            }
            // current counts interleaved samples, and halving it in the loop gives the frame
            // index.
            current += readSize;
            return readSize;
        }

        protected override void seek(long position)
        {
            current = position;
            Input.Seek(position);
        }
    }
}
