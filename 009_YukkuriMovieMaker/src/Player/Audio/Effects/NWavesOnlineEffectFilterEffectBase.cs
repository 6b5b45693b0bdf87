/*
 * Runs a pair of per-sample NWaves online filters, one per channel, over interleaved stereo audio.
 * Before every frame, the subclass retunes them through UpdateFilter. position tracks the
 * interleaved sample index across read, seek and the pre-read helpers. Those helpers rewind Input
 * and run audio through the filters so their state is built up before the requested point.
 */
using NWaves.Filters.Base;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal abstract class NWavesOnlineEffectFilterEffectBase<T> : EffectBase
        where T : IOnlineFilter
    {
        private T? filterLeft;
        private T? filterRight;
        protected long position = 0;

        protected abstract T CreateFilter();
        protected abstract void UpdateFilter(T filterLeft, T filterRight, long position);

        public override int Hz => Input.Hz;

        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // The filters are created on first use, so CreateFilter can depend on Input being set.
            filterLeft ??= CreateFilter();
            filterRight ??= CreateFilter();
            var readSize = Input.Read(destBuffer, offset, count);
            for (int i = 0; i < readSize / 2; i++)
            {
                // UpdateFilter receives the interleaved sample index of the frame. If a read
                // returns an odd count, its last sample is left unfiltered.
                UpdateFilter(filterLeft, filterRight, position + i * 2);
                destBuffer[offset + i * 2] = (filterLeft ??= CreateFilter()).Process(destBuffer[offset + i * 2]);
                destBuffer[offset + i * 2 + 1] = (filterRight ??= CreateFilter()).Process(destBuffer[offset + i * 2 + 1]);
            }
            position += readSize;
            return readSize;
        }

        protected override void seek(long position)
        {
            this.position = position;
            // Reset clears the filter history, so audio from before the seek does not carry into
            // the new position.
            filterLeft?.Reset();
            filterRight?.Reset();
            Input.Seek(position);
        }

        protected void SeekWithPreRead(long position, double sec)
        {
            filterLeft ??= CreateFilter();
            filterRight ??= CreateFilter();

            filterLeft?.Reset();
            filterRight?.Reset();

            // Converts seconds to interleaved samples: 0.5 s at 48000 Hz is 48000 samples, or
            // 24000 frames before the target.
            var preReadSize = (int)(Input.Hz * 2 * sec);
            this.position = position - preReadSize;
            Input.Seek(this.position);
            var buffer = new float[preReadSize];
            // The pre-read output is discarded.
            Read(buffer, 0, preReadSize);
        }

        protected void SeekWithPreRead(long position, Animation secAnimation)
        {
            // Input.Duration is halved to a frame count for the animation lookup.
            var frameLength = Input.Duration / 2;
            var sec = secAnimation.GetValue(position / Channel, frameLength, Input.Hz);
            SeekWithPreRead(position, sec);
        }

        protected void SeekWithPreRead(long position, Animation attack, Animation release)
        {
            var frameLength = Input.Duration / 2;
            var attackF = attack.GetValue(position / Channel, frameLength, Input.Hz);
            var releaseF = release.GetValue(position / Channel, frameLength, Input.Hz);
            // Attack and release times are added together, so the pre-read covers both.
            var sec = attackF + releaseF;
            SeekWithPreRead(position, sec);
        }
    }
}
