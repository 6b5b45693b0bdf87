/*
 * Runs an NWaves flanger on each channel inside the wet/dry base. LFO frequency, width
 * (milliseconds), depth and feedback (percent) are animated, and the inverted flag is read
 * directly. All five are written to both filters when any of them changes, or on the first call.
 */
using NWaves.Effects;
using NWaves.Utils;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class FlangerEffect(YukkuriMovieMaker.Project.Effects.Audio.FlangerEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.FlangerEffect>(item, duration)
{
    private bool isFirst = true;
    private float freq;
    private float width;
    private float depth;
    private float feedback;
    private bool inverted;

    protected override NWaves.Effects.FlangerEffect CreateFilter()
    {
        // Fixed starting parameters that the first UpdateFilter call replaces.
        return new NWaves.Effects.FlangerEffect(Input.Hz, 1, 0.003f, 0.5f, 0, false, InterpolationMode.Nearest, 0);
    }

    protected override void UpdateFilter(NWaves.Effects.FlangerEffect left, NWaves.Effects.FlangerEffect right, long position)
    {
        // Lets the wet/dry base update its own settings first.
        base.UpdateFilter(left, right, position);
        // Turns the interleaved sample position into a frame index for the animation curves.
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        var freq = (float)item.LfoFrequency.GetValue(current, durationCount, Input.Hz);
        // For example, 3 ms of width becomes 0.003 s, and depth 50% becomes 0.5.
        var width = (float)(item.Width.GetValue(current, durationCount, Input.Hz) / 1000);
        var depth = (float)(item.Depth.GetValue(current, durationCount, Input.Hz) / 100);
        var feedback = (float)(item.Feedback.GetValue(current, durationCount, Input.Hz) / 100);
        var inverted = item.Inverted;
        // Compares against the cache so that unchanged settings are not written to the filters
        // again.
        if (isFirst || this.freq != freq || this.width != width || this.depth != depth || this.feedback != feedback || this.inverted != inverted)
        {
            UpdateFilter(left, freq, width, depth, feedback, inverted);
            UpdateFilter(right, freq, width, depth, feedback, inverted);
        }
        isFirst = false;
        this.freq = freq;
        this.width = width;
        this.depth = depth;
        this.feedback = feedback;
        this.inverted = inverted;
    }

    private static void UpdateFilter(NWaves.Effects.FlangerEffect effect, float freq, float width, float depth, float feedback, bool inverted)
    {
        effect.LfoFrequency = freq;
        effect.Width = width;
        effect.Depth = depth;
        effect.Feedback = feedback;
        effect.Inverted = inverted;
    }
}
