/*
 * Removes steady background noise from interleaved stereo audio using a short-time Fourier
 * transform. Each frame of about 43 ms is windowed, and its left and right power spectra are
 * averaged. ImcraOmLsaSuppressor turns that power into one gain per bin, and both channels are
 * scaled by the same gains, inverse transformed and overlap-added at a quarter-frame hop. Frames
 * sit on a fixed grid of hop multiples in the input's timeline. So seek rebuilds all state by
 * replaying about two seconds of input before the target (or the first two seconds, for early
 * targets) so the suppressor has learned the noise floor before output starts.
 */
using NWaves.Signals;
using NWaves.Transforms;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;

internal class AudioNoiseReductionEffect : EffectBase
{
    private const double FrameSeconds = 0.0427;
    private const int Overlap = 4;
    /// <summary>
    /// Mean squared sample value below which a hop-long chunk counts as silence; frames holding
    /// such a chunk do not train the noise estimate.
    /// </summary>
    private const double SilencePower = 1e-10;
    private const double PreRollSeconds = 2;

    private readonly YukkuriMovieMaker.Project.Effects.Audio.AudioNoiseReductionEffect item;
    private readonly TimeSpan itemDuration;
    private int initializedHz;
    private int fftSize;
    private int hopSize;
    private int bins;
    private RealFft fft = null!;
    private ImcraOmLsaSuppressor suppressor = null!;
    private float[] window = [];
    private float synthesisScale;
    private float[] frameLeft = [], frameRight = [], overlapLeft = [], overlapRight = [], windowed = [];
    private float[] reLeft = [], imLeft = [], reRight = [], imRight = [], gain = [];
    private double[] power = [];
    // 入出力ステレオバッファはフレームごとに確保せずに使い回す。
    private float[] interleaved = [];

    /// <summary>
    /// Timeline sample index of frameLeft[0]; it may be negative, and positions before 0 are
    /// zero-padded.
    /// </summary>
    private long frameStart;
    /// <summary>
    /// Timeline index of the next sample ReadInput will fill; after seek and after each
    /// ProcessFrame it equals frameStart + fftSize.
    /// </summary>
    private long inputPosition;
    /// <summary>
    /// Input length in sample frames, set when Input.Read first returns nothing, and long.MaxValue
    /// until then; it starts at 0, so read produces nothing before a seek.
    /// </summary>
    private long inputEnd;
    /// <summary>
    /// One finished hop starting at timeline sample outputStart; outputPosition is the next index
    /// to emit, and equal to hopSize means the hop is used up.
    /// </summary>
    private float[] outputLeft = [], outputRight = [];
    private long outputStart;
    private int outputPosition;

    public AudioNoiseReductionEffect(YukkuriMovieMaker.Project.Effects.Audio.AudioNoiseReductionEffect item, TimeSpan duration)
    {
        this.item = item;
        itemDuration = duration;
    }

    public override int Hz => Input.Hz;

    public override long Duration => Input.Duration;

    private void EnsureInitialized()
    {
        // Everything is rebuilt when the input rate changes; initializedHz starts at 0, so the
        // first call always builds.
        if (initializedHz == Input.Hz) return;
        initializedHz = Input.Hz;

        // Frame length is the power of two nearest FrameSeconds of audio, at least 64: at 48000
        // Hz, 2049.6 samples gives log2 ≈ 11.0, so fftSize 2048, hopSize 512 and 1025 bins.
        fftSize = 1 << (int)Math.Round(Math.Log2(Math.Max(Input.Hz * FrameSeconds, 64)));
        hopSize = fftSize / Overlap;
        bins = fftSize / 2 + 1;
        fft = new RealFft(fftSize);
        suppressor = new ImcraOmLsaSuppressor(bins, hopSize / (double)Input.Hz);

        window = new float[fftSize];
        for (var i = 0; i < fftSize; i++)
        {
            // Square-root periodic Hann, applied at both analysis and synthesis so the combined
            // weight is a plain Hann.
            window[i] = (float)Math.Sqrt(0.5 - 0.5 * Math.Cos(2 * Math.PI * i / fftSize));
        }

        // Sums the squared window at one sample of each of the Overlap frames covering it: 0 + 0.5
        // + 1 + 0.5 = 2, so synthesisScale is 0.5 and overlap-add has unit gain.
        var overlapSum = 0.0;
        for (var position = 0; position < fftSize; position += hopSize)
        {
            overlapSum += window[position] * window[position];
        }
        synthesisScale = (float)(1 / overlapSum);

        frameLeft = new float[fftSize];
        frameRight = new float[fftSize];
        overlapLeft = new float[fftSize];
        overlapRight = new float[fftSize];
        windowed = new float[fftSize];
        reLeft = new float[bins];
        imLeft = new float[bins];
        reRight = new float[bins];
        imRight = new float[bins];
        power = new double[bins];
        gain = new float[bins];
        outputLeft = new float[hopSize];
        outputRight = new float[hopSize];
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        EnsureInitialized();

        var written = 0;
        // count is in interleaved stereo floats, so the loop runs only while a whole left/right
        // pair still fits.
        while (written + 1 < count)
        {
            // The current hop is used up; ProcessFrame emits the next one and moves outputStart
            // forward by a hop.
            if (outputPosition == hopSize)
            {
                ProcessFrame();
            }

            var position = outputStart + this.outputPosition;
            if (position >= inputEnd) break;

            // Copies at most the rest of the hop and the pairs still requested, and, once the end
            // is known, no more than what remains before inputEnd.
            var length = Math.Min((count - written) / 2, hopSize - this.outputPosition);
            if (inputEnd != long.MaxValue)
            {
                length = (int)Math.Min(length, inputEnd - position);
            }
            for (var index = 0; index < length; index++)
            {
                destBuffer[offset + written + index * 2] = outputLeft[this.outputPosition + index];
                destBuffer[offset + written + index * 2 + 1] = outputRight[this.outputPosition + index];
            }
            written += length * 2;
            this.outputPosition += length;
        }
        return written;
    }

    protected override void seek(long position)
    {
        EnsureInitialized();

        // position counts floats; dividing by Channel gives the sample frame.
        var sample = position / Channel;
        var warmupLength = (long)(PreRollSeconds * Input.Hz);
        // Statistics are relearned on every seek, so output depends only on the stretch replayed
        // before the target.
        suppressor.Reset();

        long outputFrameStart;
        // Early target: learn from the first two seconds, then start three hops before 0 so each
        // output hop from 0 on has all four overlapping frames added; for a sample of 0 or more
        // the Min picks -(Overlap - 1).
        if (sample < warmupLength)
        {
            WarmUp(warmupLength);
            outputFrameStart = Math.Min(-(Overlap - 1), (long)Math.Floor(sample / (double)hopSize));
        }
        else
        {
            // Later target: start on the hop grid about PreRollSeconds earlier and let the replay
            // train the suppressor. At 48000 Hz with sample 200000, (200000 - 96000) / 512 = 203,
            // so frames run from 103936 to the hop at 199680 and outputPosition becomes 320.
            outputFrameStart = Math.DivRem(sample - warmupLength, hopSize, out _);
        }
        frameStart = outputFrameStart * hopSize;
        inputPosition = frameStart;
        inputEnd = long.MaxValue;

        // Only the non-negative part comes from the input, and ReadInput zero-fills positions
        // before 0; the factor 2 converts sample frames to stereo floats.
        Input.Seek(Math.Max(frameStart, 0) * 2);
        ReadInput(frameLeft, frameRight, 0, fftSize);
        Array.Clear(overlapLeft);
        Array.Clear(overlapRight);

        // At least one frame is processed so a hop is ready; the loop stops at the hop that
        // contains sample.
        do
        {
            ProcessFrame();
        } while (outputStart + hopSize <= sample);

        this.outputPosition = (int)(sample - outputStart);
    }

    private void WarmUp(long length)
    {
        // Runs the suppressor only to update its statistics over frames lying fully within the
        // first length samples; the gains it writes are not applied.
        Input.Seek(0);
        inputPosition = 0;
        inputEnd = long.MaxValue;
        ReadInput(frameLeft, frameRight, 0, fftSize);

        // At 48000 Hz the 96000 warm-up samples give frames 0, 512, … 93696, that is 184 frames.
        for (long frame = 0; frame + fftSize <= length && frame < inputEnd; frame += hopSize)
        {
            var attenuation = item.Attenuation.GetValue(frame + fftSize / 2, TotalSamples, Input.Hz);
            var sensitivity = item.Sensitivity.GetValue(frame + fftSize / 2, TotalSamples, Input.Hz);

            Analyze();
            suppressor.Process(power, gain, DbToGain(attenuation), sensitivity / 100, !ContainsSilence());
            Shift(frameLeft);
            Shift(frameRight);
            ReadInput(frameLeft, frameRight, fftSize - hopSize, hopSize);
        }
    }

    private long TotalSamples => (long)(itemDuration.TotalSeconds * Input.Hz);

    private bool ContainsSilence()
    {
        // Checks each hop-long quarter of the frame. A single chunk under SilencePower marks the
        // whole frame, so zero padding at either end or digital silence never trains the noise
        // estimate.
        for (var position = 0; position < fftSize; position += hopSize)
        {
            var energy = 0.0;
            for (var index = position; index < position + hopSize; index++)
            {
                energy += frameLeft[index] * (double)frameLeft[index] + frameRight[index] * (double)frameRight[index];
            }
            if (energy / (hopSize * 2) < SilencePower) return true;
        }
        return false;
    }

    private static double DbToGain(double db) => Math.Pow(10, db / 20);

    private void ProcessFrame()
    {
        // Automated parameters are read at the frame centre, clamped to 0 for frames starting
        // before the timeline.
        var center = Math.Max(frameStart + fftSize / 2, 0);
        var attenuation = item.Attenuation.GetValue(center, TotalSamples, Input.Hz);
        var sensitivity = item.Sensitivity.GetValue(center, TotalSamples, Input.Hz);

        // Frames wholly before 0 add nothing, leaving the accumulator zero there.
        if (frameStart + fftSize > 0)
        {
            Analyze();
            suppressor.Process(power, gain, DbToGain(attenuation), sensitivity / 100, !ContainsSilence());

            Synthesize(reLeft, imLeft, overlapLeft);
            Synthesize(reRight, imRight, overlapRight);
        }

        // The first hop of the accumulator now holds every overlapping frame's share and is final.
        // It is emitted, then all buffers slide one hop and the next hop of input fills the frame
        // tail.
        Array.Copy(overlapLeft, outputLeft, hopSize);
        Array.Copy(overlapRight, outputRight, hopSize);
        outputStart = frameStart;
        outputPosition = 0;

        Shift(overlapLeft);
        Shift(overlapRight);
        Shift(frameLeft);
        Shift(frameRight);
        ReadInput(frameLeft, frameRight, fftSize - hopSize, hopSize);
        frameStart += hopSize;
    }

    private void Analyze()
    {
        Transform(frameLeft, reLeft, imLeft);
        Transform(frameRight, reRight, imRight);

        // Power is the mean of both channels scaled by 1/fftSize, so one gain curve serves both
        // channels and the stereo image is kept.
        var scale = 1.0 / fftSize;
        for (var k = 0; k < bins; k++)
        {
            var leftPower = reLeft[k] * (double)reLeft[k] + imLeft[k] * (double)imLeft[k];
            var rightPower = reRight[k] * (double)reRight[k] + imRight[k] * (double)imRight[k];
            power[k] = (leftPower + rightPower) / 2 * scale;
        }
    }

    private void Transform(float[] frame, float[] re, float[] im)
    {
        for (var i = 0; i < fftSize; i++)
        {
            windowed[i] = frame[i] * window[i];
        }
        fft.Direct(windowed, re, im);
    }

    private void Synthesize(float[] re, float[] im, float[] overlap)
    {
        for (var k = 0; k < bins; k++)
        {
            // Scales the spectrum in place, so Analyze must run again before the next synthesis.
            re[k] *= gain[k];
            im[k] *= gain[k];
        }
        fft.InverseNorm(re, im, windowed);

        for (var i = 0; i < fftSize; i++)
        {
            overlap[i] += windowed[i] * window[i] * synthesisScale;
        }
    }

    private void Shift(float[] buffer)
    {
        // Moves contents one hop toward index 0 and zeros the freed tail.
        Array.Copy(buffer, hopSize, buffer, 0, buffer.Length - hopSize);
        Array.Clear(buffer, buffer.Length - hopSize, hopSize);
    }

    private void ReadInput(float[] left, float[] right, int offset, int count)
    {
        // Timeline positions before 0 have no input, so that many leading samples (at most count)
        // become zero.
        var destinationOffsetBefore = (int)Math.Clamp(-inputPosition, 0, count);
        Array.Clear(left, offset, destinationOffsetBefore);
        Array.Clear(right, offset, destinationOffsetBefore);

        if (interleaved.Length < count * 2) interleaved = new float[count * 2];
        var framesRead = destinationOffsetBefore;
        // Reads until count frames are filled or the known end is reached; an empty read fixes
        // inputEnd at the stream length in sample frames.
        while (framesRead < count && inputPosition + framesRead < inputEnd)
        {
            Array.Clear(interleaved, 0, (count - framesRead) * 2);
            var read = Input.Read(interleaved, 0, (count - framesRead) * 2) / 2;
            if (read <= 0)
            {
                inputEnd = inputPosition + framesRead;
                break;
            }

            for (var index = 0; index < read; index++)
            {
                left[offset + framesRead + index] = interleaved[index * 2];
                right[offset + framesRead + index] = interleaved[index * 2 + 1];
            }
            framesRead += read;
        }
        Array.Clear(left, offset + framesRead, count - framesRead);
        Array.Clear(right, offset + framesRead, count - framesRead);

        // Advances by the full count even past the end, keeping inputPosition equal to frameStart
        // + fftSize.
        inputPosition += count;
    }
}
