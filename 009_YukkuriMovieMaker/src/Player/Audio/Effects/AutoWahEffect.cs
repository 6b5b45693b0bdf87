/*
 * Runs an NWaves auto-wah on each channel, inside the wet/dry base effect. On each filter update
 * it evaluates the animated minimum and maximum frequency, Q, attack and release at the current
 * frame. It pushes them to both channel filters only when one of them differs from the cached
 * copy, or on the first call. The cached fields hold the last values applied.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class AutoWahEffect(YukkuriMovieMaker.Project.Effects.Audio.AutoWahEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<AutowahEffect>(item, duration)
{
    private bool isFirst = true;
    private float min;
    private float max;
    private float q;
    private float attack;
    private float release;

    protected override AutowahEffect CreateFilter()
    {
        // Placeholder settings; the first UpdateFilter overwrites them because `isFirst` starts
        // true.
        return new AutowahEffect(Input.Hz, 30, 2000, 0.5f, 0.01f, 0.05f);
    }

    protected override void UpdateFilter(AutowahEffect left, AutowahEffect right, long position)
    {
        // Lets the wet/dry base apply its own settings before the wah parameters are updated.
        base.UpdateFilter(left, right, position);
        // `position` counts interleaved samples; dividing by the channel count gives the frame
        // that the animation curves expect.
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        var min = (float)item.MinFrequency.GetValue(current, durationCount, Input.Hz);
        var max = (float)item.MaxFrequency.GetValue(current, durationCount, Input.Hz);
        var q = (float)item.Q.GetValue(current, durationCount, Input.Hz);
        var attack = (float)item.Attack.GetValue(current, durationCount, Input.Hz);
        var release = (float)item.Release.GetValue(current, durationCount, Input.Hz);
        // Comparing with the cached values skips the property writes when nothing moved, which is
        // the usual case for unanimated settings.
        if (isFirst || this.min != min || this.max != max || this.q != q || this.attack != attack || this.release != release)
        {
            UpdateFilter(left, min, max, q, attack, release);
            UpdateFilter(right, min, max, q, attack, release);
        }
        isFirst = false;
        this.min = min;
        this.max = max;
        this.q = q;
        this.attack = attack;
        this.release = release;
    }

    private static void UpdateFilter(AutowahEffect effect, float min, float max, float q, float attack, float release)
    {
        effect.MinFrequency = min;
        effect.MaxFrequency = max;
        effect.Q = q;
        effect.AttackTime = attack;
        effect.ReleaseTime = release;
    }

    protected override void seek(long position)
    {
        // Passes the animated attack and release to SeekWithPreRead instead of seeking the input
        // directly.
        SeekWithPreRead(position, item.Attack, item.Release);
    }
}
