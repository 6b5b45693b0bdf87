/*
 * Raises the sample rate by an integer factor. Each output frame is interpolated from nearby input
 * frames, weighted by an IInterpolationAlgorithm. Input is held in three equal windows (prev,
 * current, next) that slide forward as reads advance, so taps can reach before and after the
 * current position. seek fills the windows and sets where they start, so it must run before
 * reading. Rate is derived from Input.Hz on first use and then cached.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class Upsampler : EffectBase
    {
        /// <summary>
        /// Holds the target rate in Hz, not a factor. Rate divides it by the input rate.
        /// </summary>
        int ratio;
        IInterpolationAlgorithm algorithm;
        /// <summary>
        /// Cached integer factor. It stays null until Rate is first read, so later changes to
        /// Input.Hz are not seen.
        /// </summary>
        int? rate;
        float[] prevBuffer;
        float[] currentBuffer;
        float[] nextBuffer;
        /// <summary>
        /// Index, in input values, where currentBuffer starts. prevBuffer covers the 8000 values
        /// before it and nextBuffer the 8000 after the current window.
        /// </summary>
        long currentBufferPosition;

        public Upsampler(int targetHz, IInterpolationAlgorithm resamplerAlgorithm)
        {
            ratio = targetHz;
            algorithm = resamplerAlgorithm;
            prevBuffer = new float[8000];
            currentBuffer = new float[8000];
            nextBuffer = new float[8000];
        }

        public override long Duration
        {
            get
            {
                // Rate is an integer, so the length scales exactly, e.g. 1000 values at factor 2
                // become 2000.
                var d = Input.Duration * Rate;
                return d - d % 2;//奇数だと不具合が出るので偶数にする
            }
        }
        public override int Hz => Input.Hz * Rate;

        public int Rate
        {
            get
            {
                if (rate != null)
                {
                    return (int)rate;
                }
                // Example: target 96000 over input 44100 gives 2 by integer division, so Hz
                // becomes 88200. An input already above the target gives 0, which is clamped to 1.
                rate = Math.Max(ratio / Input.Hz, 1);
                return (int)rate;
            }
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var readCount = 0;
            try
            {
                while (readCount < count)
                {
                    var r = count - readCount;
                    //偶数じゃないとスピーカーによってはバグるので偶数にする
                    r = r - r % 2;
                    if (r <= 0)
                    {
                        break;
                    }
                    for (var i = 0; i < r; i += 2)
                    {
                        // Position plus the values written so far counts interleaved values, and
                        // halving gives the output frame.
                        var outputPosition = (Position + readCount + i) / 2;
                        var inputPosition = OutputPositionToInputPosition(outputPosition);
                        // The nearest input frame is the centre of the tap window, which spans
                        // Taps frames on each side.
                        var rounded = (int)Math.Round(inputPosition, 0, MidpointRounding.AwayFromZero);
                        destBuffer[offset + readCount + i] = 0;
                        destBuffer[offset + readCount + i + 1] = 0;
                        for (var j = -algorithm.Taps; j <= algorithm.Taps; j++)
                        {
                            var position = rounded + j;
                            var distance = Math.Abs(inputPosition - position);
                            var weight = algorithm.GetWeight(distance);
                            // Input frame p is stored at values 2p (left) and 2p + 1 (right).
                            destBuffer[offset + readCount + i] += (float)(GetInputBufferValue(position * 2) * weight);
                            destBuffer[offset + readCount + i + 1] += (float)(GetInputBufferValue(position * 2 + 1) * weight);
                        }
                    }
                    readCount += r;
                }
            }
            catch (Exception e)
            {
                // Wraps any failure with the buffer sizes and counters so the failing call can be
                // traced.
                throw new Exception(Texts.ResamplingFailureMessage +
                    $"readCount: {readCount}, " +
                    $"offset: {offset}, " +
                    $"count: {count}, " +
                    $"destBuffer: {destBuffer.Length}",
                    e);
            }
            return readCount;
        }

        double OutputPositionToInputPosition(long outputPosition)
        {
            // Places each output frame at the centre of its slot within an input frame. Example:
            // at Rate 2, frames 0, 1 and 2 map to -0.25, 0.25 and 0.75.
            return 1.0 / Rate * outputPosition + 1.0 / Rate / 2 - 0.5;
        }

        float GetInputBufferValue(long position)
        {
            // Slides the windows forward one at a time until the position falls inside current or
            // next.
            while (currentBufferPosition + currentBuffer.Length + nextBuffer.Length <= position)
            {
                ReadNextBuffer();
            }

            if (position >= currentBufferPosition)
            {
                if (position >= currentBufferPosition && position < currentBufferPosition + currentBuffer.Length)
                {
                    return currentBuffer[position - currentBufferPosition];
                }

                return nextBuffer[position - (currentBufferPosition + currentBuffer.Length)];
            }
            else
            {
                // A position before the current window indexes prevBuffer from its end, e.g. one
                // value before currentBufferPosition reads prevBuffer[7999].
                return prevBuffer[position - currentBufferPosition + prevBuffer.Length];
            }
        }

        protected override void seek(long position)
        {
            Array.Clear(prevBuffer, 0, prevBuffer.Length);
            Array.Clear(nextBuffer, 0, nextBuffer.Length);
            Array.Clear(currentBuffer, 0, currentBuffer.Length);

            // Example: output position 20002 at Rate 2 gives 10001, which is made even as 10000.
            currentBufferPosition = position / Rate;
            currentBufferPosition = currentBufferPosition - currentBufferPosition % 2;//奇数だと値がおかしくなるので偶数にする
            // Reading starts one window earlier so that prevBuffer holds the values just before
            // the current window.
            Input.Seek(currentBufferPosition - prevBuffer.Length);
            Input.Read(prevBuffer, 0, prevBuffer.Length);
            Input.Read(currentBuffer, 0, currentBuffer.Length);
            Input.Read(nextBuffer, 0, nextBuffer.Length);
        }

        private void ReadNextBuffer()
        {
            // Rotates the three arrays so that the old prev array is reused as the new next and
            // nothing is allocated.
            var temp1 = currentBuffer;
            var temp2 = nextBuffer;
            var temp3 = prevBuffer;
            prevBuffer = temp1;
            currentBuffer = temp2;
            nextBuffer = temp3;

            // Clearing first makes a short read at the end of input leave silence instead of stale
            // samples.
            Array.Clear(nextBuffer, 0, nextBuffer.Length);
            Input.Read(nextBuffer, 0, nextBuffer.Length);
            currentBufferPosition += nextBuffer.Length;
        }
    }
}
