/*
 * Runs the editor's audio streams, effects and level meter on in-memory float buffers. The test
 * streams ConstantStream and RampStream compute each sample from the absolute float Position that
 * AudioStreamBase keeps, so Seek then Read yields predictable values. Effects are built either by
 * reflection from a class name in the editor assembly or through a project effect model's
 * CreateAudioEffect. Each effect gets a stream as Input and is then sought and read. Floats are
 * interleaved left/right, with two floats to a frame.
 */
using System.Reflection;
using Xunit;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;

namespace YukkuriMovieMaker.Tests;

/// <summary>
/// Audio streams, effects and the level meter on float buffers, through the editor's
/// own classes; no sound device and no WPF at run time.
/// </summary>
public class AudioTests
{
    /// <summary>A stereo stream of constant samples (left, right) with a length in floats.</summary>
    sealed class ConstantStream(float left, float right, long duration, int hz = 48000) : AudioStreamBase
    {
        public override int Hz => hz;
        public override long Duration => duration;
        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Duration counts floats, not frames. Math.Max keeps the count at zero once Position
            // has reached the end, so a read past the end returns 0.
            var n = (int)Math.Max(0, Math.Min(count, duration - Position));
            for (var i = 0; i < n; i++)
                destBuffer[offset + i] = (Position + i) % 2 == 0 ? left : right;
            return n;
        }
        /// <summary>
        /// Nothing to do here, because the base class moves Position and read derives every sample
        /// from it.
        /// </summary>
        protected override void seek(long position) { }
    }

    /// <summary>Frame n holds (n, -n), or a 440 Hz sine on both channels.</summary>
    sealed class RampStream(long duration, bool sine = false) : AudioStreamBase
    {
        public override int Hz => 48000;
        public override long Duration => duration;
        protected override int read(float[] destBuffer, int offset, int count)
        {
            var n = (int)Math.Max(0, Math.Min(count, duration - Position));
            for (var i = 0; i < n; i++)
            {
                // Two floats make one frame, so float index 7 is frame 3 on the right channel,
                // with the value -3.
                var frame = (Position + i) / 2;
                destBuffer[offset + i] = sine ? (float)Math.Sin(2 * Math.PI * 440 * frame / Hz) : ((Position + i) % 2 == 0 ? frame : -frame);
            }
            return n;
        }
        protected override void seek(long position) { }
    }

    /// <summary>
    /// Finds the effect type by full name (throwing if it is missing) and calls its constructor,
    /// public or not, with args in order.
    /// </summary>
    static IAudioEffectProcessor CreateEffect(string name, params object[] args)
    {
        var type = typeof(AudioStreamBase).Assembly.GetType("YukkuriMovieMaker.Player.Audio.Effects." + name, true)!;
        return (IAudioEffectProcessor)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null)!;
    }

    [Fact]
    public void StreamKeepsPositionAndConvertsTime()
    {
        using var stream = new ConstantStream(0.5f, -0.5f, 48000 * 2 * 3);
        stream.Seek(TimeSpan.FromSeconds(1));
        // One second at 48 kHz stereo is 48000 frames of two floats, which is 96000.
        Assert.Equal(96000, stream.Position);
        Assert.Equal(TimeSpan.FromSeconds(1), stream.PositionToTime(stream.Position));

        var buffer = new float[100];
        Assert.Equal(100, stream.Read(buffer, 0, 100));
        // Read advances Position by the number of floats it returned.
        Assert.Equal(96100, stream.Position);
        Assert.Equal(0.5f, buffer[0]);
        Assert.Equal(-0.5f, buffer[1]);

        // 313 ticks are 3.0048 floats at 48 kHz stereo: rounded down to a whole left/right pair.
        Assert.Equal(2, stream.TimeToPosition(TimeSpan.FromTicks(313)));
        // Past the end nothing is read.
        stream.Seek(TimeSpan.FromSeconds(3));
        Assert.Equal(0, stream.Read(buffer, 0, 100));
    }

    [Fact]
    public void VolumePanAndFadeScaleEachChannel()
    {
        // The first Animation argument is the value, so volume is 50 and pan is 50. The fourth
        // argument is the fade-in length in seconds, as the fade case below shows.
        var effect = CreateEffect("VolumePanEffect", TimeSpan.FromSeconds(1), new Animation(50, 0, 100), new Animation(50, -100, 100), 0d, 0d);
        effect.Input = new ConstantStream(1, 1, 96000);
        effect.Seek(0);
        var buffer = new float[4];
        // Left gets 1 × 0.5 volume × 0.5 pan = 0.25, and right gets only the volume, 0.5.
        effect.Read(buffer, 0, 4);
        // Volume 50 %; pan +50 halves the left only.
        Assert.Equal([0.25f, 0.5f, 0.25f, 0.5f], buffer);

        // A half-second fade in: at 0.25 s the level is half.
        var fade = CreateEffect("VolumePanEffect", TimeSpan.FromSeconds(1), new Animation(100, 0, 100), new Animation(0, -100, 100), 0.5d, 0d);
        fade.Input = new ConstantStream(1, 1, 96000);
        // The expected 0.5 is 0.25 s / 0.5 s, the share of the fade-in that has passed at this
        // position.
        fade.Seek(TimeSpan.FromSeconds(0.25));
        fade.Read(buffer, 0, 2);
        Assert.Equal(0.5f, buffer[0], 3);
        Assert.Equal(0.5f, buffer[1], 3);

        // A constant volume of 0 mutes: the stream reports no length and reads nothing.
        var mute = CreateEffect("VolumePanEffect", TimeSpan.FromSeconds(1), new Animation(0, 0, 100), new Animation(0, -100, 100), 0d, 0d);
        mute.Input = new ConstantStream(1, 1, 96000);
        Assert.Equal(0, mute.Duration);
        Assert.Equal(0, mute.Read(buffer, 0, 4));
    }

    [Fact]
    public void ClampKeepsSamplesInRange()
    {
        var effect = CreateEffect("ClampEffect");
        effect.Input = new ConstantStream(2, -3, 10);
        effect.Seek(0);
        var buffer = new float[10];
        Assert.Equal(10, effect.Read(buffer, 0, 10));
        // Even indices (input 2) and odd indices (input -3) are each held at the nearer end of
        // -1..1.
        Assert.All(buffer.Where((_, i) => i % 2 == 0), x => Assert.Equal(1f, x));
        Assert.All(buffer.Where((_, i) => i % 2 == 1), x => Assert.Equal(-1f, x));
    }

    [Fact]
    public void ReverseKeepsLeftAndRightTogether()
    {
        var effect = CreateEffect("ReverseStreamEffect");
        effect.Input = new RampStream(10);
        effect.Seek(0);
        var buffer = new float[10];
        Assert.Equal(10, effect.Read(buffer, 0, 10));
        // Frames come out last-first, but each frame keeps its left/right order, so frame 4 gives
        // (4, -4) first.
        Assert.Equal([4f, -4f, 3f, -3f, 2f, -2f, 1f, -1f, 0f, 0f], buffer);
        // All ten floats were taken by the first call, so nothing is left to read.
        Assert.Equal(0, effect.Read(buffer, 0, 10));
    }

    [Fact]
    public void TimeStretchAtTempoTwoHalvesTheLength()
    {
        var effect = CreateEffect("SolaTimeStretchEffect", 2d, 1d);
        // Two seconds of a 440 Hz sine, which is 96000 floats.
        effect.Input = new RampStream(96000, sine: true);
        effect.Seek(0);
        // At tempo 2 the reported length halves, from 96000 to 48000 floats.
        Assert.Equal(48000, effect.Duration);
        var buffer = new float[4800];
        long total = 0;
        double energy = 0;
        int r;
        // Reads until the effect returns 0. The total may differ from 48000 by up to 1000 floats.
        while ((r = effect.Read(buffer, 0, buffer.Length)) > 0)
        {
            total += r;
            for (var i = 0; i < r; i++) energy += buffer[i] * buffer[i];
        }
        Assert.InRange(total, 47000, 49000);
        // The tone is kept (RMS of a full-scale sine is about 0.7).
        Assert.True(Math.Sqrt(energy / total) > 0.3);
    }

    [Fact]
    public void TimeStretchAtOneHundredPercentPassesTheInputThrough()
    {
        // Built from the model's defaults, so this relies on the default tempo passing the input
        // through unchanged.
        var effect = new Project.Effects.Audio.TimeStretchEffect().CreateAudioEffect(TimeSpan.FromSeconds(1));
        effect.Input = new RampStream(9600);
        effect.Seek(0);
        var buffer = new float[9600];
        Assert.Equal(9600, effect.Read(buffer, 0, buffer.Length));
        // Float i holds i/2 on the left and -(i/2) on the right, using integer division; for
        // example, index 5 gives -2.
        Assert.Equal(Enumerable.Range(0, 9600).Select(i => (float)(i % 2 == 0 ? i / 2 : -(i / 2))), buffer);
    }

    [Fact]
    public void AcousticWaveLeavesTheBufferPastTheRequestAlone()
    {
        // The input holds only 4 floats, yet the read of 8 is expected to return 8.
        var effect = new Project.Effects.Audio.AcousticWaveEffect().CreateAudioEffect(TimeSpan.FromSeconds(1));
        effect.Input = new ConstantStream(0.5f, 0.5f, 4);
        effect.Seek(0);
        var buffer = Enumerable.Repeat(7f, 16).ToArray();
        Assert.Equal(8, effect.Read(buffer, 0, 8));
        // Floats 8 to 15 were set to 7 beforehand and must not be written.
        Assert.All(buffer[8..], x => Assert.Equal(7f, x));
    }

    [Fact]
    public void WhiteNoiseStaysInRange()
    {
        // A full 9600-float read is expected, with every sample within -1..1.
        using var noise = Player.Audio.Effects.Stream.ColoredNoiseAudioStream.CreateWhiteNoise(48000, true);
        var buffer = new float[9600];
        Assert.Equal(buffer.Length, noise.Read(buffer, 0, buffer.Length));
        Assert.All(buffer, x => Assert.InRange(x, -1f, 1f));
    }

    [Fact]
    public void TremoloWithZeroDepthLeavesTheSignalUnmodulated()
    {
        var model = new Project.Effects.Audio.TremoloEffect();
        // These values are set on the first key value before CreateAudioEffect, so the effect it
        // builds uses them.
        model.Depth.Values[0].Value = 0;
        model.Frequency.Values[0].Value = 0;
        model.Index.Values[0].Value = 0;
        var effect = model.CreateAudioEffect(TimeSpan.FromSeconds(1));
        effect.Input = new ConstantStream(0.5f, 0.5f, 96000);
        effect.Seek(0);
        var buffer = new float[48000];
        Assert.Equal(buffer.Length, effect.Read(buffer, 0, buffer.Length));
        // The constant 0.5 input must come out flat, with a spread under 0.001 over 48000 floats.
        // The message shows the range if it fails.
        Assert.True(buffer.Max() - buffer.Min() < 1e-3, $"{buffer.Min()}..{buffer.Max()}");
    }

    [Fact]
    public void SolaPitchShiftRaisesTheToneWithoutJumps()
    {
        // The algorithm enum is parsed by name from the editor assembly to pass a typed value. A
        // factor of 1.25 raises 440 Hz to 550 Hz.
        var effect = CreateEffect("PitchEffect", 1.25d, Enum.Parse(typeof(AudioStreamBase).Assembly.GetType("YukkuriMovieMaker.Project.Effects.Audio.TimeStretchAlgorithm", true)!, "Sola"));
        effect.Input = new RampStream(48000 * 2, sine: true);
        effect.Seek(0);
        var output = new List<float>();
        var buffer = new float[1920];
        int r;
        while ((r = effect.Read(buffer, 0, buffer.Length)) > 0)
            output.AddRange(buffer[..r]);
        // Takes the left channel, skips its first 2000 frames and keeps 40000 frames (about 0.83
        // s).
        var left = output.Where((_, i) => i % 2 == 0).Skip(2000).Take(40000).ToArray();
        // A 550 Hz sine moves at most 2π·550/48000 ≈ 0.072 a frame; the old per-block processing
        // jumped by up to about 1 at each 8192-frame block edge.
        Assert.True(left.Zip(left.Skip(1), (a, b) => Math.Abs(b - a)).Max() < 0.1);
        // There is one upward zero crossing per cycle, so crossings divided by seconds
        // approximates the frequency, which must fall within 530..570 Hz.
        var crossings = left.Zip(left.Skip(1)).Count(x => x.First < 0 && x.Second >= 0);
        Assert.InRange(crossings / (left.Length / 48000d), 530, 570);
    }

    [Fact]
    public void LevelMeterReportsPeakInDecibels()
    {
        // Loudness metering is off, so only the peak values are checked.
        var meter = new SoundLevelMeter { IsLoudnessMeterEnabled = false };
        // Sets the start time and the sample rate before any Process call.
        meter.Seek(TimeSpan.Zero, 48000);
        var second = new float[96000];
        for (var i = 0; i < second.Length; i += 2)
        {
            second[i] = 0.5f;
            second[i + 1] = 0.1f;
        }
        meter.Process(second);
        // Moves the meter to 0.5 s, inside the one processed second, so Curremt reflects that
        // buffer.
        meter.SetCurrentPosition(TimeSpan.FromSeconds(0.5), false);
        Assert.Equal(20 * Math.Log10(0.5), meter.Left.Curremt.Peak, 3);
        // Right peak 0.1 gives 20·log10(0.1) = -20 dB. The left peak of 0.5 gives about -6.02 dB.
        Assert.Equal(-20, meter.Right.Curremt.Peak, 3);
    }
}
