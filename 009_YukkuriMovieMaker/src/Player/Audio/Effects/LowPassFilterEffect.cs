using NWaves.Filters.BiQuad;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class LowPassFilterEffect(YukkuriMovieMaker.Project.Effects.Audio.LowPassFilterEffect item, TimeSpan duration) : NWavesOnlineEffectFilterEffectBase<LowPassFilter>
{
    private bool isFirst = true;
    private double freq;
    private double q;

    protected override LowPassFilter CreateFilter()
    {
        return new LowPassFilter(0, 0);
    }

    protected override void UpdateFilter(LowPassFilter left, LowPassFilter right, long position)
    {
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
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
