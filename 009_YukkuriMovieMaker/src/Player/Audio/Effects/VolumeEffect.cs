/*
 * Scales each value by the item's animated volume percentage, evaluated per frame. It derives from
 * AudioStreamBase directly, so it keeps its own position: seek sets it and read advances it.
 */
using YukkuriMovieMaker.Player.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VolumeEffect : AudioStreamBase, IAudioEffectProcessor
    {
        readonly YukkuriMovieMaker.Project.Effects.Audio.VolumeEffect item;
        readonly TimeSpan duration;
        long position;

        public VolumeEffect(Project.Effects.Audio.VolumeEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;
        }

        public IAudioStream Input { get; set; }
        public override int Hz => Input.Hz;
        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Item length in frames, the range the volume animation is evaluated over.
            var len = (long)(Input.Hz * duration.TotalSeconds);
            var r = Input.Read(destBuffer, offset, count);
            for (var i = 0; i < r; i++)
            {
                // Halving the value index gives the frame, so left and right share one gain.
                // Example: 100 leaves a value unchanged and 50 halves it.
                destBuffer[offset + i] *= (float)(item.Volume.GetValue((position + i) / 2, len, Input.Hz) / 100);
            }
            // Advances by the values actually read, not the number requested.
            position += r;
            return r;
        }
        protected override void seek(long position)
        {
            this.position = position;
            Input.Seek(position);
        }
    }
}
