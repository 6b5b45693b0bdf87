/*
 * Produces a feedback echo without a library filter. Audio is processed in blocks one interval
 * long. Each new block is the next input block plus the previous block scaled by `attenuation`.
 * Reads walk through the current block and build the next one when it is used up, so the output
 * keeps ringing after the input ends. The stream is lengthened by the echo tail. Seeking rebuilds
 * the feedback history by re-reading up to one tail's worth of input before the target.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

class EchoEffect : EffectBase
{
    private readonly TimeSpan interval;
    private readonly double attenuation;

    private int? _bufferLength;
    private float[]? currentBuffer;
    private long currentBufferIndex;

    private long? _effectLength;
    private readonly int repeatCount;

    public override long Duration => Input.Duration + EffectLength;

    public override int Hz => Input.Hz;

    /// <summary>
    /// Interval in samples, at least 1 so that the block arithmetic never divides by zero. It is
    /// computed on first use because it needs Input.
    /// </summary>
    private int BufferLength => _bufferLength ??= Math.Max((int)TimeToPosition(interval), 1);

    /// <summary>
    /// Total echo tail in samples; it is added to the duration and bounds how far seek re-reads.
    /// </summary>
    private long EffectLength => _effectLength ??= BufferLength * repeatCount;

    public TimeSpan AdditionalDuration => TimeSpan.FromSeconds(interval.TotalSeconds * repeatCount);

    public EchoEffect(TimeSpan interval, double attenuation)
    {
        this.interval = interval;
        this.attenuation = attenuation;

        // Number of repeats until the echo falls below 1% of its level, capped at 50. For example,
        // attenuation 0.5 gives ceil(6.64) = 7.
        repeatCount = Math.Min(50, (int)Math.Ceiling(Math.Log(0.01) / Math.Log(attenuation)));
    }

    protected override void seek(long position)
    {
        // For example, with BufferLength 4800 and EffectLength 33600, seeking to 10000 starts the
        // input at 0. It builds 2 blocks (0–9600), then a third (9600–14400), and sets the index
        // to 400, which is position 10000.
        var effectCount = Math.Min(position, EffectLength);
        Input.Seek(position - effectCount);
        // Clearing the old block makes the rebuilt history start without feedback from before the
        // seek.
        currentBuffer = null;
        currentBufferIndex = 0;
        for (long i = 0; i < effectCount / BufferLength; i++)
        {
            CreateCurrentBuffer();
        }
        CreateCurrentBuffer();
        // A negative position leaves a negative index; ReadCurrentBuffer skips those slots, so
        // output starts only once the index reaches zero.
        currentBufferIndex = effectCount < 0 ? effectCount : (int)(effectCount % BufferLength);
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var effectSize = 0;
        // Keeps going until the request is filled, so a read always returns `count` even after the
        // input has ended.
        while (effectSize < count)
        {
            if (currentBufferIndex == BufferLength)
            {
                CreateCurrentBuffer();
            }
            var remaining = count - effectSize;
            var readSize = ReadCurrentBuffer(destBuffer, offset + effectSize, remaining);
            effectSize += readSize;
        }

        return effectSize;
    }

    private void CreateCurrentBuffer()
    {
        var buffer = new float[BufferLength];
        // The new array is zeroed, so a short read past the end of the input leaves only the
        // decaying echo.
        Input.Read(buffer, 0, BufferLength);
        if (currentBuffer is not null)
        {
            for (var i = 0; i < BufferLength; i++)
            {
                // Adds the previous block's output (which already includes its own feedback) at
                // reduced level, making the echoes repeat.
                buffer[i] += (float)(currentBuffer[i] * attenuation);
            }
        }
        currentBuffer = buffer;
        currentBufferIndex = 0;
    }

    private int ReadCurrentBuffer(float[] destBuffer, int offset, int count)
    {
        // The amount copied is limited by the request, by what is left in the current block and by
        // the room left in the destination.
        long readableCount = count;
        readableCount = Math.Min(readableCount, BufferLength - currentBufferIndex);
        readableCount = Math.Min(readableCount, destBuffer.Length - offset);
        try
        {
            for (var i = 0; i < readableCount; i++)
            {
                if (currentBufferIndex + i < 0)
                {
                    continue;
                }
                var source = currentBuffer![currentBufferIndex + i];
                destBuffer[offset + i] = source;
            }
            currentBufferIndex += readableCount;

            return (int)readableCount;
        }
        catch (IndexOutOfRangeException ex)
        {
            // Rethrows with all sizes and indexes in the message so that an out-of-range copy can
            // be diagnosed.
            throw new IndexOutOfRangeException(
                $"{nameof(destBuffer)}.{nameof(destBuffer.Length)} = {destBuffer.Length}, " +
                $"{nameof(currentBuffer)}.{nameof(currentBuffer.Length)} = {currentBuffer!.Length}, " +
                $"{nameof(offset)} = {offset}, " +
                $"{nameof(count)} = {count}, " +
                $"{nameof(currentBufferIndex)} = {currentBufferIndex}, " +
                $"{nameof(readableCount)} = {readableCount}, " +
                $"{nameof(BufferLength)} = {BufferLength}, " +
                $"{nameof(interval)} = {interval}, " +
                $"{nameof(attenuation)} = {attenuation}, " +
                $"{nameof(repeatCount)} = {repeatCount}, "
                , ex);
        }
    }
}
