/*
 * Turns a block of interleaved stereo samples into per-band loudness values for a spectrum
 * display. The property setters only raise dirty flags. FftSize and the MinFrequency/MaxFrequency
 * pair are recomputed lazily on their next read, so the FFT size follows the sample rate, band
 * count and bins per band. ComputeBandAverages downmixes to mono and takes one magnitude spectrum.
 * It then splits the chosen window into log-spaced bands, averages each band's bins and scales
 * them by an A-weighting gain.
 */
using System;
using NWaves.Transforms;

namespace YukkuriMovieMaker.Commons
{
    class AudioSpectrum
    {
        /// <summary>
        /// Both flags start true, so the first read of FftSize, MinFrequency or MaxFrequency
        /// computes its value rather than returning zero.
        /// </summary>
        bool isFftSizeChanged = true;
        bool isFrequencyRangeChanged = true;

        int bandCount;
        public int Frequency
        {
            get => frequency;
            set
            {
                // Equal writes return early and force no recomputation; a new sample rate changes
                // both the FFT size and the Nyquist limit of the window.
                if (frequency == value) return;
                frequency = value;
                isFftSizeChanged = true;
                isFrequencyRangeChanged = true;
            }
        }

        private int frequency;
        private int minBinsPerBand;
        private int fftSize;
        private double frequencyRange;
        private double frequencyPosition;
        /// <summary>
        /// 周波数の表示範囲
        /// </summary>
        public double FrequencyRange
        {
            get => frequencyRange;
            set
            {
                if (frequencyRange == value) return;
                frequencyRange = value;
                isFrequencyRangeChanged = true;
            }
        }

        /// <summary>
        /// 周波数の表示範囲の中心の位置
        /// </summary>
        public double FrequencyPosition
        {
            get => frequencyPosition;
            set
            {
                if (frequencyPosition == value) return;
                frequencyPosition = value;
                isFrequencyRangeChanged = true;
            }
        }

        double minFrequency;
        double maxFrequency;
        public double MinFrequency
        {
            get
            {
                // Either getter fills both cached bounds and clears the shared flag, so the pair
                // always comes from the same settings.
                if (isFrequencyRangeChanged)
                {
                    (minFrequency, maxFrequency) = GetFrequencyRange();
                    isFrequencyRangeChanged = false;
                }
                return minFrequency;
            }
        }
        public double MaxFrequency
        {
            get
            {
                if (isFrequencyRangeChanged)
                {
                    (minFrequency, maxFrequency) = GetFrequencyRange();
                    isFrequencyRangeChanged = false;
                }
                return maxFrequency;
            }
        }

        public int BandCount
        {
            get => bandCount;
            set
            {
                if (bandCount == value) return;
                bandCount = value;
                isFftSizeChanged = true;
            }
        }

        /// <summary>
        /// 一つの表示領域に含まれる周波数のデータ数の最小値
        /// これを上げると解像度が上がるとともに計算量が大幅に増える
        /// </summary>
        public int MinBinsPerBand
        {
            get => minBinsPerBand;
            set
            {
                if (minBinsPerBand == value) return;
                minBinsPerBand = value;
                isFftSizeChanged = true;
            }
        }
        public int FftSize
        {
            get
            {
                if (isFftSizeChanged)
                {
                    fftSize = CalculateFftSize();
                    isFftSizeChanged = false;
                }
                return fftSize;
            }
        }

        int CalculateFftSize()
        {
            // targetFreq is the upper edge of the first of BandCount log-spaced bands from 20 Hz
            // to Nyquist, and fftSize is chosen so that the bin spacing Frequency/fftSize fits
            // MinBinsPerBand times into it; e.g. 48000 Hz, 100 bands, 2 bins gives targetFreq ≈
            // 21.47 Hz, fftSize ≈ 4471, rounded up to 8192.
            double minFreq = 20;
            double maxFreq = Frequency / 2d;
            double targetFreq = minFreq * Math.Pow(maxFreq / minFreq, 1.0 / BandCount);
            int fftSize = (int)(MinBinsPerBand * Frequency / targetFreq);
            int powerOf2 = 1;
            while (powerOf2 < fftSize)
            {
                powerOf2 *= 2;
            }
            return powerOf2;
        }

        (double min, double max) GetFrequencyRange()
        {
            // Works on a logarithmic scale: FrequencyRange is the fraction of the 20 Hz to Nyquist
            // span shown and FrequencyPosition (0 to 1) slides that window from low to high end;
            // at 48000 Hz with range 0.5, position 0 gives 20 to about 693 Hz and position 1 about
            // 693 to 24000 Hz.
            var minFrequency = 20;
            var nyquistFrequency = Frequency / 2d;
            var logMin = Math.Log(minFrequency);
            var logMax = Math.Log(nyquistFrequency);
            var logWidth = logMax - logMin;
            var logRangeWidth = logWidth * FrequencyRange;
            var logCenter = logMin + logRangeWidth / 2 + (logWidth - logRangeWidth) * FrequencyPosition;
            var logRangeMin = logCenter - logRangeWidth / 2;
            var logRangeMax = logCenter + logRangeWidth / 2;
            var minFrequencyHz = Math.Exp(logRangeMin);
            var maxFrequencyHz = Math.Exp(logRangeMax);
            return (minFrequencyHz, maxFrequencyHz);
        }

        public float[] ComputeBandAverages(float[] samples)
        {
            // Each left/right pair is averaged into one mono value; an odd trailing sample is
            // dropped.
            float[] monoSamples = new float[samples.Length / 2];
            for (int i = 0; i < monoSamples.Length; i++)
            {
                monoSamples[i] = (samples[i * 2] + samples[i * 2 + 1]) / 2f;
            }

            var fft = new RealFft(FftSize);
            var spectrum = new float[FftSize / 2 + 1];
            fft.MagnitudeSpectrum(monoSamples, spectrum, false);

            // BandCount + 1 geometrically spaced edges from MinFrequency to MaxFrequency; two
            // bands over 20 to 24000 Hz give edges 20, about 693 and 24000.
            var frequencyBands = new double[BandCount + 1];
            for (int i = 0; i <= BandCount; i++)
            {
                frequencyBands[i] = MinFrequency * Math.Pow(MaxFrequency / MinFrequency, (double)i / BandCount);
            }

            var frequencyResponse = ComputeFrequencyResponseAWeighted(frequencyBands);

            var bandAverages = new float[BandCount];
            for (int i = 0; i < BandCount; i++)
            {
                // Edges map to bins by truncating freq * FftSize / Frequency; the inclusive loop
                // lets neighbouring bands share a boundary bin and gives every band at least one
                // bin, e.g. 20 to 693 Hz at FftSize 8192 and 48000 Hz covers bins 3 to 118.
                var min = (int)(frequencyBands[i] * FftSize / Frequency);
                var max = (int)(frequencyBands[i + 1] * FftSize / Frequency);

                float sum = 0;
                for (int j = min; j <= max; j++)
                {
                    sum += spectrum[j];
                }
                sum /= (max - min + 1);

                bandAverages[i] = sum * frequencyResponse[i] / MathF.Sqrt(FftSize / 2);
            }
            return bandAverages;
        }

        /// <summary>
        /// Evaluates the A-weighting magnitude formula at each band's arithmetic midpoint, giving
        /// one linear gain per band, one fewer than the edges.
        /// </summary>
        static float[] ComputeFrequencyResponseAWeighted(double[] freqBands)
        {
            var results = new float[freqBands.Length - 1];

            for (var i = 0; i < freqBands.Length - 1; i++)
            {
                var frequency = (freqBands[i] + freqBands[i + 1]) / 2;
                var f2 = Math.Pow(frequency, 2);
                var numerator = Math.Pow(12200, 2) * Math.Pow(frequency, 4);
                var denominator =
                    (f2 + 20.6 * 20.6) *
                    Math.Sqrt((f2 + 107.7 * 107.7) * (f2 + 737.9 * 737.9)) *
                    (f2 + 12200 * 12200);
                var result = numerator / denominator;
                results[i] = (float)result;
            }
            return results;
        }
    }
}
