/*
 * Applies volume, pan and linear fades to stereo samples in place after SimpleEffectBase reads
 * them. The effect's length comes from the item duration, not the input. A non-animated volume
 * whose first value is 0 counts as mute: Duration becomes 0 and read returns 0 without touching
 * Input. seek stores Duration in tmpDuration, which Process uses for the fade-out and animation
 * length, so seek must run before reads.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VolumePanEffect : SimpleEffectBase
    {
        readonly TimeSpan itemDuration;
        readonly Animation volume;
        readonly Animation pan;
        double fadeIn;
        double fadeOut;

        /// <summary>
        /// Duration stored at the last seek. Process uses it as the end point for the fade-out and
        /// for animation length.
        /// </summary>
        long tmpDuration;

        public VolumePanEffect(TimeSpan itemDuration, Animation volume, Animation pan, double fadeIn, double fadeOut)
        {
            this.itemDuration = itemDuration;
            this.volume = volume;
            this.pan = pan;
            this.fadeIn = fadeIn;
            this.fadeOut = fadeOut;
        }

        public override int Hz => base.Hz;
        /// <summary>
        /// Muted items report zero length. Otherwise the item duration is converted to a position.
        /// </summary>
        public override long Duration => IsMute ? 0 : TimeToPosition(itemDuration);

        protected override void seek(long position)
        {
            if (IsMute) return;
            base.seek(position);
            tmpDuration = Duration;
        }

        protected override void Process(float[] destBuffer, int offset, int count)
        {
            if (IsMute)
            {
                return;
            }
            // Converted to time once per call because the fade-out compares it with each frame's
            // time.
            var tmpDurationTime = PositionToTime(tmpDuration);
            for (var i = 0; i < count; i += 2)
            {
                var currentTime = PositionToTime(Position + i);
                // Example: fadeIn 2 s at 0.5 s gives 0.25 and reaches 1 after 2 s. A zero length
                // disables the fade. The fade-out factor mirrors this using the time remaining
                // until tmpDuration.
                var fi = fadeIn == 0 ? 1 : Math.Min(1, currentTime.TotalSeconds / fadeIn);
                var fo = fadeOut == 0 ? 1 : Math.Min(1, (tmpDurationTime - currentTime).TotalSeconds / fadeOut);
                // Taking the smaller factor makes overlapping fades multiply down to the quieter
                // one.
                var f = Math.Min(fi, fo);
                var value1 = (float)(volume.GetValue(Position + i, tmpDuration, Hz * 2) / 100 * f);
                // Pan becomes a fraction between -1 and 1 after dividing by 100. Both animations
                // are given positions in interleaved values with Hz × 2 as the rate, so their
                // units match.
                var value2 = (float)(pan.GetValue(Position + i, tmpDuration, Hz * 2) / 100);

                try
                {
                    // Positive pan attenuates only the left value and negative pan only the right.
                    // Example: pan 50 scales the left value by 0.5 and leaves the right at full
                    // volume.
                    destBuffer[offset + i] *= value1 * (1 - Math.Max(0, value2));
                    destBuffer[offset + i + 1] *= value1 * (1 + Math.Min(0, value2));
                }
                catch (Exception e)
                {
                    // Rethrows with the indices involved so an out-of-range write can be traced.
                    throw new Exception(e.Message
                        + $", {nameof(destBuffer)}.{nameof(destBuffer.Length)}={destBuffer.Length}"
                        + $", {nameof(offset)}={offset}"
                        + $", {nameof(count)}={count}"
                        + $", {nameof(i)}={i}"
                        + $", {nameof(Position)}={Position}"
                        + $", {nameof(tmpDuration)}={tmpDuration}"
                        + $", ", e);
                }
            }
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            return IsMute ? 0 : base.read(destBuffer, offset, count);
        }

        /// <summary>
        /// Only an unanimated volume counts as mute. An animation starting at 0 still plays.
        /// </summary>
        bool IsMute => volume.AnimationType == AnimationType.なし && volume.Values.First().Value == 0;
    }
}
