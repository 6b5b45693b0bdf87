/*
 * Applies an NWaves biquad band-pass filter to each channel. The animated centre frequency and Q
 * are re-evaluated per update, and the filters are re-tuned only when either value changes or on
 * the first call.
 */
using NWaves.Filters.BiQuad;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class BandPassFilterEffect(YukkuriMovieMaker.Project.Effects.Audio.BandPassFilterEffect item, TimeSpan duration) : NWavesOnlineEffectFilterEffectBase<BandPassFilter>
{
    private bool isFirst = true;
    private double freq;
    private double q;

    protected override BandPassFilter CreateFilter()
    {
        // Dummy coefficients that the first UpdateFilter call replaces.
        return new BandPassFilter(0, 0);
    }

    protected override void UpdateFilter(BandPassFilter left, BandPassFilter right, long position)
    {
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        // NWaves takes a normalised frequency, so hertz are divided by the sample rate. For
        // example, 1000 Hz at 48000 Hz becomes about 0.0208.
        var freq = item.Frequency.GetValue(current, durationCount, Input.Hz) / Input.Hz;
        var q = (double)item.Q.GetValue(current, durationCount, Input.Hz);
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
