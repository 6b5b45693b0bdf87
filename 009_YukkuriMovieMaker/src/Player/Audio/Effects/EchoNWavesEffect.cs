/*
 * Runs an NWaves echo on each channel inside the wet/dry base. The delay (milliseconds) and
 * feedback (percent) are animated and converted to seconds and a 0–1 fraction. The filters are
 * re-applied only when either converted value changes or on the first call.
 */
using NWaves.Effects;
using NWaves.Utils;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class EchoNWavesEffect(YukkuriMovieMaker.Project.Effects.Audio.EchoEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.EchoEffect>(item, duration)
{
    private bool isFirst = true;
    private float delay;
    private float feedback;

    protected override NWaves.Effects.EchoEffect CreateFilter()
    {
        // Zero delay and feedback until the first UpdateFilter call.
        return new NWaves.Effects.EchoEffect(Input.Hz, 0, 0, InterpolationMode.Thiran, 0);
    }

    protected override void UpdateFilter(NWaves.Effects.EchoEffect left, NWaves.Effects.EchoEffect right, long position)
    {
        // Lets the wet/dry base update its own settings before the echo parameters.
        base.UpdateFilter(left, right, position);

        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        // For example, 300 ms becomes 0.3 s, and 50% feedback becomes 0.5.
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

    private static void UpdateFilter(NWaves.Effects.EchoEffect effect, float delay, float feedback)
    {
        effect.Delay = delay;
        effect.Feedback = feedback;
    }
}
