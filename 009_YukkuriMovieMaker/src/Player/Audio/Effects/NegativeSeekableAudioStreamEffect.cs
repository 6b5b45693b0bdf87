/*
 * Lets callers seek before the start of the stream. A negative position produces zeros until it
 * reaches 0, while Input itself is held at 0.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class NegativeSeekableAudioStreamEffect : EffectBase
    {
        private long position = 0;

        public override int Hz => Input.Hz;
        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Example: at position -3, a request for 8 gives 3 zeros and up to 5 input samples.
            var negativeSize = position < 0 ? (int)Math.Min(count, -position) : 0;
            Array.Clear(destBuffer, offset, negativeSize);
            offset += negativeSize;
            count -= negativeSize;
            position += negativeSize;
            return Input.Read(destBuffer, offset, count) + negativeSize;
        }

        protected override void seek(long position)
        {
            this.position = position;
            Input.Seek(Math.Max(0, position));
        }
    }
}
