using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
/// <summary>
/// Scales the input by a fade-in and/or fade-out envelope over the clip. `current` tracks the
/// interleaved sample position and must be reset on seek.
/// </summary>
class FadeEffect(AudioFadeEffect item, TimeSpan duration) : EffectBase
{
    public override int Hz => Input.Hz;
    public override long Duration => Input.Duration;
    private long current;

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var durationCount = (long)(Hz * duration.TotalSeconds);
        var effectCount = (long)(Hz * item.EffectTimeSeconds);
        var readCount = Input.Read(destBuffer, offset, count);
        for (var i = 0; i < readCount; i++)
        {
            // Ramps 0→1 over the first `effectCount` frames; halving turns the interleaved index
            // into a frame. For a 1 s fade at 48000 Hz, frame 12000 gives 0.25.
            var inRate = item.IsInEffect ? Math.Clamp((double)((current + i) / 2) / effectCount, 0, 1) : 1;
            // The same ramp measured back from the clip end, so it reaches 0 at the last frame.
            var outRate = item.IsOutEffect ? Math.Clamp((double)(durationCount - (current + i) / 2) / effectCount, 0, 1) : 1;
            var f = Math.Min(inRate, outRate);
            // At f = 0 the level is item.Volume percent, and at f = 1 it is full volume; easing
            // shapes the curve between them.
            var value = item.Volume + ((100 - item.Volume) * Easing.GetValue(item.EasingType, item.EasingMode, f));
            destBuffer[offset + i] *= (float)(value / 100);
        }

        current += readCount;
        return readCount;
    }

    protected override void seek(long position)
    {
        current = position;
        Input.Seek(position);
    }
}
