using NWaves.Filters.Base;
using NWaves.Signals;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal abstract partial class NWaveFilterEffectBase<T>
    {
        /// <summary>
        /// Called before each block is filtered, with the input position (interleaved) of the
        /// block's centre, so a filter can follow an animated value.
        /// </summary>
        protected virtual void UpdateFilter(T filter, long blockCenterPosition)
        {
        }

        /// <summary>
        /// Carries the last side margin to the front, reads one body of input after it (zeros past
        /// the end), then filters the whole block per channel; output restarts at the block's
        /// first frame, which is the part the previous block kept back.
        /// </summary>
        private void FillBuffer()
        {
            Array.Copy(buffer, bufferPosition - bufferSideSize, buffer, 0, bufferSideSize);
            UpdateFilter(filter, Input.Position - bufferSideSize + bufferTotalSize / 2);

            var read = 0;
            while (read < bufferBodySize)
            {
                var r = Input.Read(buffer, bufferSideSize + read, bufferBodySize - read);
                if (r <= 0)
                {
                    isEndOfStream = true;
                    break;
                }
                read += r;
            }
            Array.Clear(buffer, bufferSideSize + read, bufferBodySize - read);
            bufferPosition = buffer.Length;

            for (int i = 0; i < bufferLeft.Length; i++)
            {
                bufferLeft[i] = buffer[i * 2];
                bufferRight[i] = buffer[i * 2 + 1];
            }
            Filter(bufferLeft, filteredLeft);
            Filter(bufferRight, filteredRight);
            filteredPosition = 0;
        }

        private void Filter(float[] source, float[] destination)
        {
            (filter as IOnlineFilter)?.Reset();
            var filtered = filter.ApplyTo(new DiscreteSignal(Hz, (float[])source.Clone())).Samples;
            var length = Math.Min(filtered.Length, destination.Length);
            Array.Copy(filtered, destination, length);
            Array.Clear(destination, length, destination.Length - length);
        }
    }
}
