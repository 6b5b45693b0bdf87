// Stand-in for SoundTouch's SoundTouchProcessor (SoundTouch.Net, not served here): time stretch
// and pitch of interleaved float samples, with the work handed on to the served NWaves
// (WSOLA time stretch, then a resample for the pitch). Input is processed in blocks, so output
// lags input by up to one block until Flush.
using NWaves.Operations;
using NWaves.Operations.Tsm;
using NWaves.Signals;

namespace SoundTouch
{
    public class SoundTouchProcessor
    {
        const int BlockFrames = 8192;

        readonly List<float> input = [];
        readonly Queue<float> output = new();

        public int Channels { get; set; } = 2;
        public int SampleRate { get; set; } = 44100;
        public double Tempo { get; set; } = 1;
        public double Pitch { get; set; } = 1;

        /// <summary>Takes numSamples frames (numSamples * Channels floats).</summary>
        public void PutSamples(ReadOnlySpan<float> samples, int numSamples)
        {
            var n = Math.Min(samples.Length, numSamples * Channels);
            for (var i = 0; i < n; i++) input.Add(samples[i]);
            while (input.Count >= BlockFrames * Channels)
            {
                Process(BlockFrames);
            }
        }

        /// <summary>Writes up to maxSamples frames and returns the frames written.</summary>
        public int ReceiveSamples(Span<float> outBuffer, int maxSamples)
        {
            var frames = Math.Min(Math.Min(maxSamples, outBuffer.Length / Channels), output.Count / Channels);
            for (var i = 0; i < frames * Channels; i++) outBuffer[i] = output.Dequeue();
            return frames;
        }

        /// <summary>Processes what is left of the input.</summary>
        public void Flush()
        {
            var frames = input.Count / Channels;
            if (frames > 0) Process(frames);
            input.Clear();
        }

        public void Clear()
        {
            input.Clear();
            output.Clear();
        }

        void Process(int frames)
        {
            var channels = Math.Max(1, Channels);
            var pitch = Pitch > 0 ? Pitch : 1;
            var tempo = Tempo > 0 ? Tempo : 1;
            // Stretching by pitch/tempo and then resampling by 1/pitch gives a length of
            // frames/tempo with every frequency times pitch.
            var stretch = pitch / tempo;
            var outFrames = (int)Math.Round(frames / tempo);
            var results = new float[channels][];
            for (var c = 0; c < channels; c++)
            {
                var samples = new float[frames];
                for (var i = 0; i < frames; i++) samples[i] = input[i * channels + c];
                var signal = new DiscreteSignal(SampleRate, samples);
                if (Math.Abs(stretch - 1) > 1e-6)
                {
                    signal = Operation.TimeStretch(signal, stretch, TsmAlgorithm.Wsola);
                }
                if (Math.Abs(pitch - 1) > 1e-6)
                {
                    var resampled = Operation.Resample(signal, Math.Max(1, (int)Math.Round(SampleRate / pitch)));
                    signal = new DiscreteSignal(SampleRate, resampled.Samples);
                }
                results[c] = signal.Samples;
            }
            for (var i = 0; i < outFrames; i++)
            {
                for (var c = 0; c < channels; c++)
                {
                    var s = results[c];
                    output.Enqueue(i < s.Length ? s[i] : 0);
                }
            }
            input.RemoveRange(0, Math.Min(input.Count, frames * channels));
        }
    }
}
