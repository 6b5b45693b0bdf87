/*
 * Re-chunks a stream of interleaved float samples into fixed blocks of sampleLength × ch floats
 * and passes each full block to a callback. Samples that do not fill a block are held in an
 * internal buffer and placed ahead of the next call's data. Passing null flushes any partial
 * block, padded with zeros. Full blocks cut straight from the input are passed as spans over the
 * caller's array, so the callback must not keep them after it returns.
 */
using System;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class AudioBufferAligner
    {
        /// <summary>
        /// バッファーの長さを指定してAudioBufferAlignerを作る
        /// </summary>
        public AudioBufferAligner(int sampleLength, int ch)
        {
            // Block size in floats: for example, 1024 samples × 2 channels gives blocks of 2048
            // floats.
            buffer = new float[sampleLength * ch];
        }
        private readonly float[] buffer;

        /// <summary>
        /// Count of valid floats waiting in buffer; it stays below buffer.Length between calls.
        /// </summary>
        private int bufferLength = 0;

        public delegate void Callback(Span<float> buffer);

        public void Convert(float[]? samples, Callback callback)
        {
            if (samples == null)
            {
                //cache未使用分を出力
                if (bufferLength > 0)
                {
                    // Zero the unused tail so the last block handed out is still full length.
                    for (var i = bufferLength; i < buffer.Length; i++)
                    {
                        buffer[i] = 0.0f;
                    }
                    callback.Invoke(buffer);
                }
                bufferLength = 0;
                return;
            }

            var chunk_size = buffer.Length;
            var chunkStart = 0;

            // Example with block 2048, 500 floats held and 5000 arriving: 1548 floats complete the
            // held block, which is sent. Of the remaining 3452, one block of 2048 goes out
            // directly, and 1404 are kept.
            if (bufferLength != 0)
            {
                var count = Math.Min(samples.Length, chunk_size - bufferLength);
                Array.Copy(samples, 0, buffer, bufferLength, count);
                bufferLength += count;
                chunkStart += count;

                if (bufferLength == chunk_size)
                {
                    callback.Invoke(buffer);
                    bufferLength = 0;
                    Array.Clear(buffer);
                }
            }

            for (var i = 0; i < (samples.Length - chunkStart) / chunk_size; i++)
            {
                callback.Invoke(samples.AsSpan(chunkStart + i * chunk_size, chunk_size));
            }

            var remain = (samples.Length - chunkStart) % chunk_size;
            if (remain > 0)
            {
                var remainSpan = samples.AsSpan(samples.Length - remain, remain);
                remainSpan.CopyTo(buffer.AsSpan());
                bufferLength = remainSpan.Length;
            }
        }
    }
}
