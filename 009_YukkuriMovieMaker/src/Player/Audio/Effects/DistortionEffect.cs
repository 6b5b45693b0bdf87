/*
 * Runs an NWaves distortion on each channel inside the wet/dry base. The input and output gains
 * are animated, while the mode is read from the item directly. The first update, and any later
 * change to the three values, writes them to both channel filters. The cached fields remember what
 * was last written.
 */
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class DistortionEffect(YukkuriMovieMaker.Project.Effects.Audio.DistortionEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.DistortionEffect>(item, duration)
{
    private bool isFirst = true;
    private float inputGain;
    private float outputGain;
    private DistortionMode mode;

    protected override NWaves.Effects.DistortionEffect CreateFilter()
    {
        // Soft clipping with zero gains is only a starting state; the first UpdateFilter replaces
        // it.
        return new NWaves.Effects.DistortionEffect(NWaves.Effects.DistortionMode.SoftClipping, 0, 0);
    }

    protected override void UpdateFilter(NWaves.Effects.DistortionEffect left, NWaves.Effects.DistortionEffect right, long position)
    {
        // Lets the wet/dry base update its own settings first.
        base.UpdateFilter(left, right, position);

        // Turns the interleaved sample position into a frame index for the animation curves.
        var current = position / Channel;
        var durationCount = (int)(Input.Hz * duration.TotalSeconds);
        var inputGain = (float)item.InputGain.GetValue(current, durationCount, Input.Hz);
        var outputGain = (float)item.OutputGain.GetValue(current, durationCount, Input.Hz);
        var mode = item.Mode;
        if (isFirst || this.inputGain != inputGain || this.outputGain != outputGain || this.mode != mode)
        {
            UpdateFilter(left, inputGain, outputGain, mode);
            UpdateFilter(right, inputGain, outputGain, mode);
        }
        isFirst = false;
        this.inputGain = inputGain;
        this.outputGain = outputGain;
        this.mode = mode;
    }

    private static void UpdateFilter(NWaves.Effects.DistortionEffect effect, float inputGain, float outputGain, DistortionMode mode)
    {
        effect.InputGain = inputGain;
        effect.OutputGain = outputGain;
        // The project's mode enum is cast by numeric value, so its members must line up with the
        // NWaves enum.
        effect.Mode = (NWaves.Effects.DistortionMode)mode;
    }
}
