/*
 * Runs an NWaves delay on each channel inside the wet/dry base. The delay (milliseconds) and
 * feedback (percent) are animated and converted to NWaves units: seconds and a 0–1 fraction. Both
 * channel filters are updated only when a converted value differs from the cache or on the first
 * call.
 */
using NWaves.Effects;
using NWaves.Utils;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class DelayEffect(YukkuriMovieMaker.Project.Effects.Audio.DelayEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.DelayEffect>(item, duration)
{
    private bool isFirst = true;
    private float delay;
    private float feedback;

    protected override NWaves.Effects.DelayEffect CreateFilter()
    {
        // Created with zero delay and feedback; the first UpdateFilter sets the real values.
        return new NWaves.Effects.DelayEffect(Input.Hz, 0, 0, InterpolationMode.Thiran, 0);
    }

    protected override void UpdateFilter(NWaves.Effects.DelayEffect left, NWaves.Effects.DelayEffect right, long position)
    {
        // Lets the wet/dry base update its own mix before the delay settings.
        base.UpdateFilter(left, right, position);

        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        // For example, 250 ms becomes 0.25 s, and 40% feedback becomes 0.4.
        var delay = (float)(item.Delay.GetValue(current, durationCount, Input.Hz) / 1000);
        var feedback = (float)(item.Feedback.GetValue(current, durationCount, Input.Hz) / 100);
        if (isFirst || this.delay != delay || this.feedback != feedback)
        {
            UpdateFilter(left, delay, feedback);
            UpdateFilter(right, delay, feedback);
        }
        isFirst = false;
        this.delay = delay;
        this.feedback = feedback;
    }

    private static void UpdateFilter(NWaves.Effects.DelayEffect effect, float delay, float feedback)
    {
        effect.Delay = delay;
        effect.Feedback = feedback;
    }
}
