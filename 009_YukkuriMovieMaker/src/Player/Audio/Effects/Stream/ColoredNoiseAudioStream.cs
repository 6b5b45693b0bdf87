/*
 * Produces endless colored noise as interleaved float samples. It fills fixed-length blocks for
 * each channel by shaping the spectrum of fresh white noise, then copies frames out of the blocks
 * as Read asks for them. Each new block is generated independently of the one before. Seeking
 * discards the current block so the next Read generates a new one. The exponent sets the slope of
 * the spectrum, and the factory methods pair each exponent with its own gain.
 */
using MathNet.Numerics.IntegralTransforms;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Audio.Effects.Stream
{
    public class ColoredNoiseAudioStream : IAudioStream
    {
        private bool isStereo; //isStereo
        private readonly int sampleRate;
        private readonly double exponent;
        private readonly int blockFrameCount; // generated data length in FRAME
        private readonly float gain;

        private readonly float[] leftBlock;   // left channel :range of [-1, 1]
        private readonly float[] rightBlock;  // right channel :range of [-1, 1]
        private int currentFrameInBlock;
        private readonly Random random;

        private long position;

        public ColoredNoiseAudioStream(int hz, double exponent, bool isStereo, int blockFrameCount = 4096, float gain = 1.0f)
        {
            this.isStereo = isStereo;
            sampleRate = hz;
            this.exponent = exponent;
            this.blockFrameCount = blockFrameCount;
            this.gain = gain;

            leftBlock = new float[blockFrameCount];
            rightBlock = new float[blockFrameCount];
            // Starting at the block length makes the first Read generate a block before copying.
            currentFrameInBlock = blockFrameCount;  // 最初の呼び出しで生成を促す

            random = new Random();
        }

        public int Hz => sampleRate;

        public long Position => position;

        public long Duration => long.MaxValue;

        public void Seek(TimeSpan time)
        {
            // Position is counted in interleaved samples, two per frame.
            long newPosition = (long)(time.TotalSeconds * sampleRate * 2);
            Seek(newPosition);
        }

        public void Seek(long position)
        {
            this.position = position;
            // Only the block is invalidated; the noise is random, so there is no earlier content
            // to restore.
            this.currentFrameInBlock = blockFrameCount;  // Forced regeneration
        }

        public int Read(float[] destBuffer, int offset, int count)
        {
            int samplesWritten = 0;

            // Whole frames only: an odd count leaves the last slot unwritten and returns one less
            // than count.
            while (count - samplesWritten >= 2)
            {
                if (currentFrameInBlock >= blockFrameCount)
                {
                    GenerateBlock();
                    currentFrameInBlock = 0;
                }

                // 未消費のフレーム数を計算（ステレオ単位）
                int available = blockFrameCount - currentFrameInBlock;
                int needed = (count - samplesWritten) / 2; // ステレオフレーム単位
                int toCopy = Math.Min(available, needed);

                // データのコピー
                for (int i = 0; i < toCopy; i++)
                {
                    destBuffer[offset + samplesWritten++] = leftBlock[currentFrameInBlock + i];
                    // In mono the left sample goes into both slots, although a right block is
                    // still generated.
                    destBuffer[offset + samplesWritten++] = isStereo ? rightBlock[currentFrameInBlock + i] : leftBlock[currentFrameInBlock + i];
                }

                currentFrameInBlock += toCopy;
            }

            // ポジション更新（ステレオサンプル単位）
            position += samplesWritten;
            return samplesWritten;
        }

        private void GenerateBlock()
        {
            GenerateColoredNoiseBlock(leftBlock);
            GenerateColoredNoiseBlock(rightBlock);
        }

        private void GenerateColoredNoiseBlock(float[] block)
        {
            int N = block.Length;

            // 時間領域ホワイトノイズ生成
            var spectrum = new Complex[N];
            for (int i = 0; i < N; i++)
            {
                double whiteNoiseSample = (random.NextDouble() * 2.0 - 1.0);  // [-1, 1]
                spectrum[i] = new Complex(whiteNoiseSample, 0);
            }
            // NoScaling is used both forward and inverse, so the round trip multiplies by N, which
            // is undone by the division in the copy loop.
            Fourier.Forward(spectrum, MathNet.Numerics.IntegralTransforms.FourierOptions.NoScaling);

            // パワースペクトル補正
            int halfN = N / 2;
            spectrum[0] = Complex.Zero;  // DC成分は0
            for (int k = 1; k < halfN; k++)
            {
                // Amplitude is scaled by (k/halfN)^(-exponent/2). With exponent 1 and N = 4096,
                // bin 1 is scaled by about 45.3 and bins near halfN by about 1. Exponent 0 leaves
                // white noise unchanged, and negative exponents shrink the low bins instead.
                double power = Math.Pow((double)k / halfN, -exponent / 2.0);  // 振幅スケール
                spectrum[k] *= power;
                // Scaling bin k and its mirror N-k by the same amount keeps the spectrum
                // conjugate-symmetric, so the inverse result is real apart from rounding.
                spectrum[N - k] *= power;
            }
            // The Nyquist bin exists only when N is even; with odd N there is no such bin to
            // clear.
            if (N % 2 == 0)
                spectrum[halfN] = Complex.Zero;  // ナイキスト周波数成分は0

            // 逆フーリエ変換で時間領域に戻す
            Fourier.Inverse(spectrum, MathNet.Numerics.IntegralTransforms.FourierOptions.NoScaling);

            // 出力バッファに実部を正規化しコピー
            for (int i = 0; i < N; i++)
                block[i] = (float)(spectrum[i].Real / N * gain);
        }

        /// <summary>
        /// An exponent of 0 leaves the spectrum flat, so the output is white noise.
        /// </summary>
        public static ColoredNoiseAudioStream CreateWhiteNoise(int hz, bool isStereo, int blockFrameCount = 4096)
            => new ColoredNoiseAudioStream(hz, 0, isStereo, blockFrameCount, 0.96f);

        public static ColoredNoiseAudioStream CreatePinkNoise(int hz, bool isStereo, int blockFrameCount = 4096)
            => new ColoredNoiseAudioStream(hz, 1, isStereo, blockFrameCount, 0.15f);

        public static ColoredNoiseAudioStream CreateBlueNoise(int hz, bool isStereo, int blockFrameCount = 4096)
            => new ColoredNoiseAudioStream(hz, -1, isStereo, blockFrameCount, 0.98f);

        public static ColoredNoiseAudioStream CreateVioletNoise(int hz, bool isStereo, int blockFrameCount = 4096)
            => new ColoredNoiseAudioStream(hz, -2, isStereo, blockFrameCount, 1.0f);

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
