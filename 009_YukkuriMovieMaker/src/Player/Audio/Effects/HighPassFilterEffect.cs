/*
 * Applies an NWaves biquad high-pass filter to each channel. The animated cutoff and Q are
 * re-evaluated per update, and both filters are changed only when a value differs or on the first
 * call.
 */
using NWaves.Filters.BiQuad;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class HighPassFilterEffect(YukkuriMovieMaker.Project.Effects.Audio.HighPassFilterEffect item, TimeSpan duration) : NWavesOnlineEffectFilterEffectBase<HighPassFilter>
{
    private bool isFirst = true;
    private double freq;
    private double q;

    protected override HighPassFilter CreateFilter()
    {
        // Dummy coefficients that the first UpdateFilter call replaces.
        return new HighPassFilter(0, 0);
    }

    protected override void UpdateFilter(HighPassFilter left, HighPassFilter right, long position)
    {
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        // Normalised cutoff: for example, 200 Hz at 48000 Hz is about 0.00417.
        var freq = item.Frequency.GetValue(current, durationCount, Input.Hz) / Input.Hz;
        var q = item.Q.GetValue(current, durationCount, Input.Hz);
        if (isFirst || this.freq != freq || this.q != q)
        {
            left.Change(freq, q);
            right.Change(freq, q);
        }
        isFirst = false;
        this.freq = freq;
        this.q = q;
    }
}
