/*
 * Applies an NWaves dynamics processor to each channel, in the mode given at construction, so one
 * class serves whichever dynamics mode the caller picks. Threshold, ratio, makeup gain, attack and
 * release are animated and evaluated per update. They are written to both processors only when any
 * of them changes or on the first call. The minimum amplitude in dB is fixed when the processor is
 * created.
 */
using NWaves.Operations;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class CompressorEffect(ICompressorEffect item, TimeSpan duration, DynamicsMode mode) : NWavesOnlineEffectFilterEffectBase<DynamicsProcessor>
{
    private bool isFirst = true;

    private float threshold;
    private float ratio;
    private float gain;
    private float attack;
    private float release;

    protected override DynamicsProcessor CreateFilter()
    {
        // The threshold, ratio, gain, attack and release given here are replaced by the first
        // UpdateFilter call.
        return new DynamicsProcessor(mode, Input.Hz, 0, 0, 0, 0.01f, 0.1f, (float)item.MinAmplitudeDb);
    }

    protected override void UpdateFilter(DynamicsProcessor left, DynamicsProcessor right, long position)
    {
        // Converts the interleaved sample position to a frame index for the animation curves.
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        var threshold = (float)item.Threshold.GetValue(current, durationCount, Input.Hz);
        var ratio = (float)item.Ratio.GetValue(current, durationCount, Input.Hz);
        var gain = (float)item.MakeupGain.GetValue(current, durationCount, Input.Hz);
        var attack = (float)item.Attack.GetValue(current, durationCount, Input.Hz);
        var release = (float)item.Release.GetValue(current, durationCount, Input.Hz);
        // A change in any one of the five values re-applies all of them to both channels, so the
        // left and right processors stay identical.
        if (isFirst || this.threshold != threshold || this.ratio != ratio || this.gain != gain || this.attack != attack || this.release != release)
        {
            UpdateFilter(left, threshold, ratio, gain, attack, release);
            UpdateFilter(right, threshold, ratio, gain, attack, release);
        }
        isFirst = false;
        this.threshold = threshold;
        this.ratio = ratio;
        this.gain = gain;
        this.attack = attack;
        this.release = release;
    }

    private static void UpdateFilter(DynamicsProcessor filter, float threshold, float ratio, float gain, float attack, float release)
    {
        filter.Threshold = threshold;
        filter.Ratio = ratio;
        filter.MakeupGain = gain;
        filter.Attack = attack;
        filter.Release = release;
    }

    protected override void seek(long position)
    {
        // Passes the animated attack and release to SeekWithPreRead instead of seeking the input
        // directly.
        SeekWithPreRead(position, item.Attack, item.Release);
    }
}
