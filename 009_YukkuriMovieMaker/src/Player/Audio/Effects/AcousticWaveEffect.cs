/*
 * Generates a test tone (sine, square, triangle or sawtooth) and mixes it into the input audio;
 * input that ends early is treated as silence. The tone's pitch, strength and amplitude can be
 * animated and are evaluated per sample. `position` counts interleaved samples since the last seek
 * and is advanced by every read. Sine phase is derived from that running position, so seek must
 * update it together with the input.
 */
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class AcousticWaveEffect(YukkuriMovieMaker.Project.Effects.Audio.AcousticWaveEffect item, TimeSpan duration) : EffectBase
{
    public override int Hz => Input.Hz;

    public override long Duration => Input.Duration;
    private long position;

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var readCount = Input.Read(destBuffer, offset, count);
        // Everything after the samples read is zeroed up to the end of the requested range, so the
        // tone is mixed into silence once input ends.
        for (var i = offset + readCount; i < offset + count; i++)
        {
            destBuffer[i] = 0;
        }

        // Clip length in frames, which the animated values need. For example, 2.5 s at 48000 Hz
        // gives 120000.
        var durationCount = (long)(Input.Hz * duration.TotalSeconds);
        for (var i = 0; i < count; i++)
        {
            // Halving turns the interleaved sample index into a frame index, assuming two
            // channels, so both samples of a frame get the same tone value.
            var current = (position + i) / 2;
            // Preset tones store the pitch in thousandths of a hertz as the enum's numeric value.
            // A custom frequency is floored at 0 Hz.
            var freq = item.Tone == AcousticWaveTone.Custom
                ? Math.Max(item.Frequency.GetValue(current, durationCount, Hz), 0)
                : (double)item.Tone / 1000;
            // Strength and amplitude are percentages and become 0–1 factors. Strength 30 keeps 70%
            // of the input and adds 30% of the wave.
            var strength = (float)(item.Strength.GetValue(current, durationCount, Hz) / 100);
            var amplitude = (float)(item.Amplitude.GetValue(current, durationCount, Hz) / 100);
            var wave = CreateWave(item.Type, freq, current);
            destBuffer[offset + i] = (destBuffer[offset + i] * (1 - strength)) + (wave * strength * amplitude);
        }

        // Always reports the full count as read, because the zero-filled tail still carries the
        // tone.
        position += count;
        return count;
    }

    /// <summary>
    /// Turns a frame index into seconds and evaluates one cycle shape from the phase fraction `s *
    /// frequency % 1`, giving values in −1..1.
    /// </summary>
    private float CreateWave(AcousticWaveType type, double frequency, long current)
    {
        double s = current / (double)Hz;
        if (type == AcousticWaveType.Sine)
        {
            return (float)Math.Sin(Math.PI * 2 * s * frequency);
        }
        if (type == AcousticWaveType.Square)
        {
            // The first half of each cycle is −1 and the second half is +1.
            return (s * frequency % 1) < 0.5 ? -1 : 1;
        }
        if (type == AcousticWaveType.Triangle)
        {
            // Four linear quarter segments: 0→1, 1→0, 0→−1, then −1→0.
            var a = s * frequency % 1;
            if (a < 0.25)
            {
                return (float)(a * 4);
            }
            else if (a < 0.5)
            {
                return (float)(1 - ((a - 0.25) * 4));
            }
            else if (a < 0.75)
            {
                return (float)(((a - 0.5) * 4) * -1);
            }
            else
            {
                return (float)(((a - 0.75) * 4) - 1);
            }
        }
        if (type == AcousticWaveType.Sawtooth)
        {
            return (float)((s * frequency % 1) * 2 - 1);
        }
        // Any wave type not handled above fails loudly instead of producing silence.
        throw new NotImplementedException($"{type} is not implemented");
    }

    protected override void seek(long position)
    {
        // Keeps the tone phase in step with the new input position.
        this.position = position;
        Input.Seek(position);
    }
}
