/*
 * Runs an NWaves filter that works on blocks over stereo audio. Interleaved input is held in a
 * buffer of one body plus a side margin, with per-channel arrays for raw and filtered data. read
 * copies filtered frames back out interleaved, and calls FillBuffer whenever the usable part has
 * been consumed. seek sizes the arrays from the sample rate, rewinds Input and primes the buffer
 * before the first read.
 */
using NWaves.Filters.Base;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    /// <summary>
    /// Effect class for filter plugin that cannot process little by little, such as reverb.
    /// </summary>
    internal abstract partial class NWaveFilterEffectBase<T> : EffectBase
        where T : IFilter
    {
        private readonly T filter;

        private int bufferBodySize;
        private int bufferSideSize;
        private int bufferTotalSize;
        private int bufferPosition;
        private float[] buffer;
        private float[] bufferLeft;
        private float[] bufferRight;

        private int filteredPosition;
        private float[] filteredLeft;
        private float[] filteredRight;

        private bool isEndOfStream;

        protected NWaveFilterEffectBase(T filter)
        {
            this.filter = filter;
            buffer = [];
            bufferLeft = [];
            bufferRight = [];
            filteredLeft = [];
            filteredRight = [];
        }

        public override int Hz => Input.Hz;

        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var readSize = 0;
            // The loop works in whole frames, so a single leftover sample slot in the request is
            // left untouched.
            while (count - readSize >= 2)
            {
                // The last bufferSideSize / 2 frames of each filtered array are never copied out,
                // so reaching this index means the usable part is consumed. At that point the
                // method either returns the partial result at end of stream or refills.
                if (filteredPosition == filteredLeft.Length - bufferSideSize / 2)
                {
                    if (isEndOfStream)
                    {
                        return readSize;
                    }
                    FillBuffer();
                }
                var readFrameCount = Math.Min((count - readSize) / 2, filteredLeft.Length - bufferSideSize / 2 - filteredPosition);
                for (int i = 0; i < readFrameCount; i++)
                {
                    destBuffer[offset + readSize + i * 2] = filteredLeft[filteredPosition + i];
                    destBuffer[offset + readSize + i * 2 + 1] = filteredRight[filteredPosition + i];
                }
                readSize += readFrameCount * 2;
                filteredPosition += readFrameCount;
            }
            return readSize;
        }

        protected override void seek(long position)
        {
            // At 48000 Hz the body is 96000 floats, the margin 9600 and the total 105600, giving
            // each per-channel array 52800 frames. The arrays are reallocated only when this size
            // changes.
            bufferBodySize = Input.Hz * 2;
            bufferSideSize = bufferBodySize / 10;
            bufferTotalSize = bufferBodySize + bufferSideSize;
            if (buffer.Length != bufferTotalSize)
            {
                buffer = new float[bufferTotalSize];
                bufferLeft = new float[bufferTotalSize / 2];
                bufferRight = new float[bufferLeft.Length];
                filteredLeft = new float[bufferLeft.Length];
                filteredRight = new float[bufferLeft.Length];
            }
            // Rewinds Input by the body minus the margin (86400 samples at 48000 Hz) before the
            // priming FillBuffer call.
            Input.Seek(position - bufferBodySize + bufferSideSize);
            Array.Clear(buffer);
            isEndOfStream = false;
            bufferPosition = buffer.Length;
            FillBuffer();
            bufferPosition = buffer.Length;
            // Marks the filtered data as consumed (52800 − 4800 = 48000 at 48000 Hz), so the first
            // read calls FillBuffer.
            filteredPosition = filteredLeft.Length - bufferSideSize / 2;
        }

        public override IAudioStream Input { get => base.Input; set => base.Input = value; }
    }
}
