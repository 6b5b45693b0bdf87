/*
 * Converts float samples from a source stream into 16-bit PCM with a volume factor. A scratch
 * buffer grows to the size of the destination and is reused between reads.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;
class FloatToPCMEffect
{
    private readonly AudioStreamBase source;
    private readonly float volume;

    private float[] buffer;

    public FloatToPCMEffect(AudioStreamBase source, float volume)
    {
        this.source = source;
        this.volume = volume;
        buffer = [];
    }

    public void Seek(long position)
    {
        source.Seek(position);
    }

    public int Read(short[] destBuffer, int offset, int count)
    {
        if (destBuffer.Length > buffer.Length)
        {
            buffer = new float[destBuffer.Length];
        }

        // The whole buffer is cleared so that stale samples from an earlier read are never
        // converted.
        Array.Clear(buffer, 0, buffer.Length);
        var readSize = source.Read(buffer, offset, count);
        for (var i = 0; i < readSize; i++)
        {
            // Scales to the 16-bit range and clamps against overflow. For example, 0.5 at volume 1
            // gives 16383, and 1.2 is clamped to 32767.
            destBuffer[offset + i] = (short)Math.Clamp(buffer[offset + i] * short.MaxValue * volume, short.MinValue, short.MaxValue);
        }
        return readSize;
    }
}
