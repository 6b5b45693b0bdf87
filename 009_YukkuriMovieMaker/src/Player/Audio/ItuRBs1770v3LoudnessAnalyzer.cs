/*
 * Measures stereo loudness in the manner of ITU-R BS.1770. Process takes interleaved samples,
 * K-weights each channel into its own buffer, then cuts the buffered audio into 0.4 s blocks that
 * overlap by 75%. Each block yields a mean square and a loudness. These feed the momentary value,
 * a rolling short-term average and the peak. Between BeginLongTermLoudness and EndLongTermLoudness
 * they also feed the list behind the gated long-term loudness. Changes are raised through
 * PropertyChanged, and Reset drops all buffered samples and results.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace YukkuriMovieMaker.Player.Audio
{
    class ItuRBs1770v3LoudnessAnalyzer : INotifyPropertyChanged
    {
        /// <summary>
        /// Blocks recorded only while IsLongTermLoudnessComputing is true; cleared by
        /// EndLongTermLoudness and Reset.
        /// </summary>
        readonly List<MeanSquareAndLoudness> absoluteGatedLongTermLoudnesses = [];
        /// <summary>
        /// Holds the newest 30 blocks. With a 0.1 s step between blocks, that spans about 3 s of
        /// audio.
        /// </summary>
        readonly List<MeanSquareAndLoudness> shortTermLoudnesses = [];
        readonly KWeightFilter kFilterLeft;
        readonly KWeightFilter kFilterRight;
        const double blockTime = 0.4;
        readonly int blockSize;
        const double overlapRate = 0.75;
        readonly int overlapSize;
        public ItuRBs1770v3LoudnessAnalyzer(int hz)
        {
            kFilterLeft = new(hz);
            kFilterRight = new(hz);
            // For example, 48000 Hz gives blockSize 19200 and overlapSize 14400, so each block
            // starts 4800 samples (0.1 s) after the previous one.
            blockSize = (int)(hz * blockTime);
            overlapSize = (int)(hz * blockTime * overlapRate);
            // Starts at -60, the floor every reading is clamped to, so the first block above the
            // floor raises it.
            PeakMomentary = -60;
        }

        const float absoluteGateLoudness = -70;

        bool isLongTermLoudnessComputing = false;
        public bool IsLongTermLoudnessComputing
        {
            get => isLongTermLoudnessComputing;
            private set
            {
                if (isLongTermLoudnessComputing != value)
                {
                    isLongTermLoudnessComputing = value;
                    PropertyChanged?.Invoke(this, new(nameof(IsLongTermLoudnessComputing)));
                }
            }
        }
            

        float peakMomentary;

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Loudness of the newest block. On an empty list LastOrDefault yields negative infinity,
        /// which Math.Max turns into -60.
        /// </summary>
        public float Momentary => Math.Max(-60, shortTermLoudnesses.Select(x => x.Loudness).LastOrDefault(float.NegativeInfinity));
        public float ShortTerm
        {
            get
            {
                if (shortTermLoudnesses.Count == 0)
                {
                    return -60;
                }
                // Averages mean squares rather than dB values and converts afterwards. For
                // example, 0.01 and 0.001 average to 0.0055, giving about -23.3.
                var loudness = shortTermLoudnesses.Average(x => x.MeanSquare);
                var result = -0.691f + 10f * MathF.Log10(loudness);
                return Math.Max(-60, result);
            }
        }
        public float PeakMomentary
        {
            get => peakMomentary;
            set
            {
                if (peakMomentary != value)
                {
                    peakMomentary = value;
                    PropertyChanged?.Invoke(this, new(nameof(PeakMomentary)));
                }
            }
        }

        float[] leftBuffer = [];
        float[] rightBuffer = [];
        int bufferPosition = 0;
        int bufferLength = 0;

        public void Process(float[] input)
        {
            WriteBuffer(input);
            // The do-while runs at least once and stops once the remainder no longer exceeds
            // blockSize. A remainder exactly equal to blockSize waits for the next call.
            if (bufferLength >= blockSize)
            {
                do
                {
                    ProcessBlock();
                }
                while (bufferLength > blockSize);

                //残りのバッファを前詰め
                for (int n = 0; n < bufferLength; n++)
                {
                    leftBuffer[n] = leftBuffer[bufferPosition + n];
                    rightBuffer[n] = rightBuffer[bufferPosition + n];
                }
                bufferPosition = 0;
            }
        }

        public void Reset()
        {
            Array.Clear(leftBuffer);
            Array.Clear(rightBuffer);
            bufferPosition = 0;
            bufferLength = 0;

            // The setter raises PropertyChanged only if the flag was actually on.
            IsLongTermLoudnessComputing = false;
            absoluteGatedLongTermLoudnesses.Clear();
            shortTermLoudnesses.Clear();

            PeakMomentary = -60;
        }

        public void BeginLongTermLoudness()
        {
            IsLongTermLoudnessComputing = true;
        }

        public float ComputeLongTermLoudness()
        {
            // With no recorded blocks z is 0, so Log10 gives negative infinity. Then no block
            // passes the gate, the second mean is also 0, and the result clamps to -60.
            var z = absoluteGatedLongTermLoudnesses.Count == 0 ? 0 : absoluteGatedLongTermLoudnesses.Average(x => x.MeanSquare);
            // The relative gate sits 10 below the loudness of the absolute-gated mean. For
            // example, a mean of 0.01 gives -20.691, so the gate is -30.691.
            var relativeGateLoudness = -0.691f + 10f * MathF.Log10(z) - 10f;

            var relativeGatedLongTermLoudnesses = absoluteGatedLongTermLoudnesses.Where(x => x.Loudness > relativeGateLoudness).ToList();
            var relativeGatedLongTermMeanSquare = relativeGatedLongTermLoudnesses.Count == 0 ? 0 : relativeGatedLongTermLoudnesses.Average(x => x.MeanSquare);
            var relativeGatedLongTermLoudness = -0.691f + 10f * MathF.Log10(relativeGatedLongTermMeanSquare);

            return Math.Max(-60, relativeGatedLongTermLoudness);
        }

        public float EndLongTermLoudness()
        {
            // Computed before the list is cleared, since ComputeLongTermLoudness reads it.
            var result = ComputeLongTermLoudness();
            IsLongTermLoudnessComputing = false;
            absoluteGatedLongTermLoudnesses.Clear();
            return result;
        }

        private void WriteBuffer(float[] input)
        {
            // New samples go after the unread ones, which start at bufferPosition and run for
            // bufferLength.
            int bufferLengthNeeded = bufferPosition + bufferLength + input.Length;
            if (bufferLengthNeeded > leftBuffer.Length)
            {
                Array.Resize(ref leftBuffer, bufferLengthNeeded);
                Array.Resize(ref rightBuffer, bufferLengthNeeded);
            }
            // Even indices are left and odd indices are right. Each channel's filter keeps its own
            // history, so it must see that channel's samples in order.
            for (int n = 0; n < input.Length / 2; n++)
            {
                leftBuffer[bufferPosition + bufferLength + n] = kFilterLeft.Process(input[n * 2]);
                rightBuffer[bufferPosition + bufferLength + n] = kFilterRight.Process(input[n * 2 + 1]);
            }
            bufferLength += input.Length / 2;
        }

        private void ProcessBlock()
        {
            // The range operator copies blockSize samples. Process only calls this while at least
            // blockSize samples are buffered.
            var l = leftBuffer[bufferPosition..(bufferPosition + blockSize)];
            var r = rightBuffer[bufferPosition..(bufferPosition + blockSize)];
            var lms = l.Average(x => x * x);
            var rms = r.Average(x => x * x);
            //6.2. 平均処理（3つのチャンネル加重和を超えて）
            var g = 1;
            // Both channels have weight 1 and are averaged.
            var z = (g * lms + g * rms) / 2;
            // For example, z = 0.01 gives -0.691 - 20 = -20.691. Silence gives z = 0, negative
            // infinity, and then -60.
            var loudness = Math.Max(-60, -0.691f + 10f * MathF.Log10(z));
            shortTermLoudnesses.Add(new(z, loudness));
            // Drops the oldest block so ShortTerm and Momentary see at most 30.
            if (shortTermLoudnesses.Count > 30)
            {
                shortTermLoudnesses.RemoveAt(0);
            }
            PropertyChanged?.Invoke(this, new(nameof(Momentary)));
            PropertyChanged?.Invoke(this, new(nameof(ShortTerm)));

            if (PeakMomentary < loudness)
                PeakMomentary = loudness;

            //6.4.2. 絶対しきい値のゲーティング
            if (loudness > absoluteGateLoudness)
            {
                if (IsLongTermLoudnessComputing)
                {
                    //絶対しきい値以上かつ長時間測定中の場合のみ記録
                    absoluteGatedLongTermLoudnesses.Add(new(z, loudness));
                }
            }

            // Advances by one step and keeps the last overlapSize samples, which begin the next
            // block.
            bufferPosition += blockSize - overlapSize;
            bufferLength -= blockSize - overlapSize;
        }

        //7.1. K加重フィルター
        class KWeightFilter(int frequency)
        {
            readonly HighShelfFilter highShelfFilter = new(frequency);
            readonly HighPassFilter highPassFilter = new(frequency);

            public float Process(float sample)
            {
                // The high-shelf stage runs first and its output feeds the high-pass stage.
                return highPassFilter.Process(highShelfFilter.Process(sample));
            }

            abstract class BiQuadFilter
            {
                protected readonly float[] a = new float[3];
                protected readonly float[] b = new float[3];

                float x1;
                float x2;
                float y1;
                float y2;

                public float Process(float sample)
                {
                    // Direct-form difference equation: x1 and x2 are the previous inputs, y1 and
                    // y2 the previous outputs. a[0] is never read because the constructors scale
                    // it to 1.
                    var result = b[0] * sample + b[1] * x1 + b[2] * x2 - a[1] * y1 - a[2] * y2;
                    x2 = x1;
                    x1 = sample;
                    y2 = y1;
                    y1 = result;
                    return result;
                }
            }

            /// <summary>
            /// High shelf pre-filter that models the acoustic effect of a human head.<br/>
            /// fc: 1500 [Hz]<br/>
            /// Gain: 4 dB<br/>
            /// Q: 0.707
            /// </summary>
            class HighShelfFilter : BiQuadFilter
            {
                public HighShelfFilter(int inputFrequency)
                {
                    const int 周波数 = 1500;
                    const float Q値 = 0.707f;
                    const int ゲイン = 4;

                    // π holds the centre frequency in radians per sample, about 0.196 at 48000 Hz.
                    var π = 2 * MathF.PI * 周波数 / inputFrequency;
                    // 10^(4/40), about 1.259, the amplitude factor used by the shelf formulas.
                    var A = MathF.Sqrt(MathF.Pow(10, ゲイン / 20f));
                    var α = MathF.Sin(π) / (Q値 * 2);

                    a[0] = A + 1 - (A - 1) * MathF.Cos(π) + 2 * MathF.Sqrt(A) * α;
                    a[1] = 2 * (A - 1 - (A + 1) * MathF.Cos(π));
                    a[2] = A + 1 - (A - 1) * MathF.Cos(π) - 2 * MathF.Sqrt(A) * α;
                    b[0] = A * (A + 1 + (A - 1) * MathF.Cos(π) + 2 * MathF.Sqrt(A) * α);
                    b[1] = -2 * A * (A - 1 + (A + 1) * MathF.Cos(π));
                    b[2] = A * (A + 1 + (A - 1) * MathF.Cos(π) - 2 * MathF.Sqrt(A) * α);
                    // Copies a[0] before the loops, because the first division sets a[0] to 1 and
                    // later divisions need the original value.
                    var a0 = a[0];
                    for (var n = 0; n < a.Length; n++)
                        a[n] /= a0;
                    for (var n = 0; n < b.Length; n++)
                        b[n] /= a0;
                }
            }

            class HighPassFilter : BiQuadFilter
            {
                /// <summary>
                /// High pass weighting filter for low frequencies.<br/>
                /// fL: 37.5 [Hz]<br/>
                /// Q: 0.86
                /// </summary>
                public HighPassFilter(int inputFrequency)
                {
                    const float 周波数 = 37.5f;
                    const float Q値 = 0.86f;

                    // At 48000 Hz π is about 0.00491. The low corner stays far below the sample
                    // rate, so the response barely touches the audible band.
                    var π = 2 * MathF.PI * 周波数 / inputFrequency;
                    var α = MathF.Sin(π) / (Q値 * 2);

                    a[0] = 1 + α;
                    a[1] = -2 * MathF.Cos(π);
                    a[2] = 1 - α;
                    b[0] = (1 + MathF.Cos(π)) / 2;
                    b[1] = (1 + MathF.Cos(π)) * -1;
                    b[2] = (1 + MathF.Cos(π)) / 2;

                    var a0 = a[0];
                    for (var n = 0; n < a.Length; n++)
                        a[n] /= a0;
                    for (var n = 0; n < b.Length; n++)
                        b[n] /= a0;
                }
            }
        }

        /// <summary>
        /// Keeps both values so averages work in the mean-square domain while gates compare dB
        /// values.
        /// </summary>
        class MeanSquareAndLoudness(float meanSquare, float loudness)
        {
            public float MeanSquare { get; } = meanSquare;
            public float Loudness { get; } = loudness;
        }
    }
}
