/*
 * Applies an NWaves high-shelf filter to each channel. The frequency, Q and gain are animated. All
 * three are re-applied to both filters together when any of them changes or on the first call.
 */
using NWaves.Filters.BiQuad;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class HighShelfFilterEffect(YukkuriMovieMaker.Project.Effects.Audio.HighShelfFilterEffect item, TimeSpan duration) : NWavesOnlineEffectFilterEffectBase<HighShelfFilter>
{
    private bool isFirst = true;
    private double freq;
    private double q;
    private double gain;

    protected override HighShelfFilter CreateFilter()
    {
        // Initial coefficients that the first UpdateFilter call replaces.
        return new HighShelfFilter(0, 0, 1);
    }

    protected override void UpdateFilter(HighShelfFilter left, HighShelfFilter right, long position)
    {
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        // Hertz are divided by the sample rate, since NWaves takes a normalised frequency.
        var freq = item.Frequency.GetValue(current, durationCount, Input.Hz) / Input.Hz;
        var q = item.Q.GetValue(current, durationCount, Input.Hz);
        // Gain is passed through unconverted, in the same units the item stores.
        var gain = item.Gain.GetValue(current, durationCount, Input.Hz);
        if (isFirst || this.freq != freq || this.q != q || this.gain != gain)
        {
            left.Change(freq, q, gain);
            right.Change(freq, q, gain);
        }
        isFirst = false;
        this.freq = freq;
        this.q = q;
        this.gain = gain;
    }
}
