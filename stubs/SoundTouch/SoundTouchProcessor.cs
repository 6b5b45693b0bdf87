// Stand-in for SoundTouch's SoundTouchProcessor (SoundTouch.Net, not served here): time stretch
// and pitch of interleaved float samples as one running stream (WSOLA: Hann-windowed grains read
// at the pitch rate, each placed where it best continues the last, half overlapped; the window is
// the served NWaves'). The Tempo and Pitch set before each PutSamples hold for those samples, and
// output lags input by about one grain until Flush.
using NWaves.Windows;

namespace SoundTouch
{
    public class SoundTouchProcessor
    {
        readonly List<float> input = [];
        readonly Queue<float> output = new();
        /// <summary>From which input frame on each Tempo and Pitch holds.</summary>
        readonly List<(long Frame, double Tempo, double Pitch)> rates = [];
        long inputStart, inputEnd;
        double nextGrain, expectedOutput;
        long producedOutput;
        double? continuation;
        float[]? tail;
        float[] window = [];
        bool isFlushing;

        public int Channels { get; set; } = 2;
        public int SampleRate { get; set; } = 44100;
        public double Tempo { get; set; } = 1;
        public double Pitch { get; set; } = 1;

        /// <summary>Takes numSamples frames (numSamples * Channels floats).</summary>
        public void PutSamples(ReadOnlySpan<float> samples, int numSamples)
        {
            var channels = Math.Max(1, Channels);
            var frames = Math.Min(samples.Length / channels, numSamples);
            if (frames <= 0) return;
            var tempo = Tempo > 0 ? Tempo : 1;
            if (rates.Count == 0 || rates[^1].Tempo != tempo || rates[^1].Pitch != (Pitch > 0 ? Pitch : 1))
                rates.Add((inputEnd, tempo, Pitch > 0 ? Pitch : 1));
            for (var i = 0; i < frames * channels; i++) input.Add(samples[i]);
            inputEnd += frames;
            expectedOutput += frames / tempo;
            Process();
        }

        /// <summary>Writes up to maxSamples frames and returns the frames written.</summary>
        public int ReceiveSamples(Span<float> outBuffer, int maxSamples)
        {
            var channels = Math.Max(1, Channels);
            var frames = Math.Min(Math.Min(maxSamples, outBuffer.Length / channels), output.Count / channels);
            for (var i = 0; i < frames * channels; i++) outBuffer[i] = output.Dequeue();
            return frames;
        }

        /// <summary>Processes what is left of the input.</summary>
        public void Flush()
        {
            isFlushing = true;
            Process();
            var channels = Math.Max(1, Channels);
            // The last grain's overlap and silence fill the output to the input's length / tempo.
            var rest = (long)Math.Round(expectedOutput) - producedOutput;
            for (var i = 0; i < rest; i++)
                for (var c = 0; c < channels; c++)
                    output.Enqueue(tail is not null && i * channels + c < tail.Length ? tail[i * channels + c] : 0);
            producedOutput += Math.Max(0, rest);
            tail = null;
            isFlushing = false;
        }

        public void Clear()
        {
            input.Clear();
            output.Clear();
            rates.Clear();
            inputStart = inputEnd = producedOutput = 0;
            nextGrain = expectedOutput = 0;
            continuation = null;
            tail = null;
        }

        void Process()
        {
            var channels = Math.Max(1, Channels);
            // One grain is 2/50 s, moved on by half of it (the pitch effects set Pitch every 1/50 s).
            var hop = Math.Max(32, SampleRate / 50);
            var length = hop * 2;
            var search = hop / 2;
            if (window.Length != length)
                window = Window.OfType(WindowType.Hann, length + 1)[..length];
            while (true)
            {
                var (tempo, pitch) = GetRates((long)nextGrain);
                if (isFlushing ? nextGrain >= inputEnd || producedOutput >= Math.Round(expectedOutput) : nextGrain + search + length * pitch + 2 > inputEnd)
                    break;
                var start = continuation is { } previous ? FindBestStart(nextGrain, previous, pitch, hop, search) : nextGrain;
                var grain = new float[length * channels];
                for (var i = 0; i < length; i++)
                {
                    // The first grain starts at full level, as nothing overlaps it.
                    var w = tail is null && i < hop ? 1 : window[i];
                    for (var c = 0; c < channels; c++)
                        grain[i * channels + c] = w * Sample(start + i * pitch, c);
                }
                for (var i = 0; i < hop * channels; i++)
                    output.Enqueue(grain[i] + (tail is null ? 0 : tail[i]));
                tail = grain[(hop * channels)..];
                producedOutput += hop;
                continuation = start + hop * pitch;
                nextGrain += hop * tempo;
                Trim(Math.Min(nextGrain, continuation.Value) - search - 1);
            }
        }

        /// <summary>
        /// The start near <paramref name="target"/> whose samples, read at the pitch rate, are most
        /// like those that follow the last grain (normalised cross-correlation of the channels' sum).
        /// </summary>
        double FindBestStart(double target, double previous, double pitch, int hop, int search)
        {
            const int step = 8;
            var reference = new float[hop / step];
            for (var j = 0; j < reference.Length; j++) reference[j] = Mono(previous + j * step * pitch);
            var best = target;
            var bestScore = double.MinValue;
            for (var offset = -search; offset <= search; offset += 2)
            {
                var candidate = target + offset;
                if (candidate < inputStart) continue;
                double dot = 0, energy = 1e-9;
                for (var j = 0; j < reference.Length; j++)
                {
                    var s = Mono(candidate + j * step * pitch);
                    dot += s * reference[j];
                    energy += s * s;
                }
                var score = dot / Math.Sqrt(energy);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = candidate;
                }
            }
            return best;
        }

        (double Tempo, double Pitch) GetRates(long frame)
        {
            var index = rates.FindLastIndex(x => x.Frame <= frame);
            if (index < 0) return (Tempo > 0 ? Tempo : 1, Pitch > 0 ? Pitch : 1);
            if (index > 0) rates.RemoveRange(0, index);
            return (rates[0].Tempo, rates[0].Pitch);
        }

        float Mono(double frame)
        {
            float sum = 0;
            for (var c = 0; c < Math.Max(1, Channels); c++) sum += Sample(frame, c);
            return sum;
        }

        /// <summary>The input at a fractional frame, linearly interpolated; silence outside it.</summary>
        float Sample(double frame, int channel)
        {
            var channels = Math.Max(1, Channels);
            var i = (long)Math.Floor(frame);
            var t = (float)(frame - i);
            return Raw(i, channel, channels) * (1 - t) + Raw(i + 1, channel, channels) * t;
        }

        float Raw(long frame, int channel, int channels)
        {
            var index = (frame - inputStart) * channels + channel;
            return frame >= inputStart && index < input.Count ? input[(int)index] : 0;
        }

        /// <summary>Drops the input before <paramref name="frame"/>, once there is enough of it.</summary>
        void Trim(double frame)
        {
            var drop = (long)Math.Floor(frame) - inputStart;
            if (drop < 16384) return;
            input.RemoveRange(0, (int)Math.Min(input.Count, drop * Math.Max(1, Channels)));
            inputStart += drop;
        }
    }
}
