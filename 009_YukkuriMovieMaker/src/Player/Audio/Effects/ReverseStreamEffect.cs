/*
 * Plays the input backwards by reading blocks of up to one second of interleaved floats that end
 * at currentPosition, then emitting each block from its end while keeping left before right in
 * every pair.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal class ReverseStreamEffect : AudioEffectProcessorBase
{
    private float[] buffer = [];
    private int bufferIndex;
    private int bufferLength;
    private long currentPosition;
    public override int Hz => Input.Hz;
    public override long Duration => Input.Duration;

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var writtenCount = 0;
        while (writtenCount < count)
        {
            // One second of stereo floats per block, reallocated if the rate changes.
            if (buffer.Length != Input.Hz * 2) buffer = new float[Input.Hz * 2];
            if (bufferIndex == bufferLength)
            {
                bufferIndex = 0;
                // Reads the block just before currentPosition, clamped at 0: at Hz 48000 and
                // currentPosition 150000, floats 54000 to 150000 are read. At 0 nothing is read
                // and reading ends.
                var position = Math.Max(0, currentPosition - buffer.Length);
                var required = (int)Math.Min(buffer.Length, Math.Max(0, currentPosition - position));
                Input.Seek(position);
                bufferLength = Input.Read(buffer, 0, required);
                currentPosition -= bufferLength;
                if (bufferLength == 0) break;
            }

            var currentCount = Math.Min(count - writtenCount, bufferLength - bufferIndex);
            for (var i = 0; i < currentCount; i++)
            {
                if (i % 2 == 0)
                {
                    // Progress j maps to buffer[L - j - 2] for a left sample and buffer[L - j] for
                    // a right one, so j = 0 and 1 give the last pair's left and right.
                    destBuffer[offset + writtenCount + i] = buffer[bufferLength - (bufferIndex + i) - 2];
                }
                else
                {
                    destBuffer[offset + writtenCount + i] = buffer[bufferLength - (bufferIndex + i)];
                }
            }
            writtenCount += currentCount;
            bufferIndex += currentCount;
        }

        return writtenCount;
    }

    protected override void seek(long position)
    {
        // A position in the reversed stream is Duration - position in the input; positions at or
        // beyond Duration leave nothing to read.
        currentPosition = position >= Duration ? 0 : Duration - position;
        bufferIndex = 0;
        bufferLength = 0;
    }
}
