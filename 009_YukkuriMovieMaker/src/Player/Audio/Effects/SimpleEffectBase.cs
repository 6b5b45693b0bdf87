/*
 * Base for effects that keep the input's rate and length and change samples in place. read fills
 * the caller's buffer from Input, then runs Process over the same range.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects
{
    abstract class SimpleEffectBase : EffectBase
    {
        protected abstract void Process(float[] destBuffer, int offset, int count);

        public override int Hz => Input.Hz;
        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var r = Input.Read(destBuffer, offset, count);
            Process(destBuffer, offset, count);
            return r;
        }
        protected override void seek(long position)
        {
            // Seeking passes straight to Input because this base keeps no position state of its
            // own.
            Input.Seek(position);
        }
    }
}
