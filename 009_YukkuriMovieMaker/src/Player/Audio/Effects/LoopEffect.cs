/*
 * Optionally repeats the input forever. When looping is enabled, the duration becomes
 * long.MaxValue and seek positions wrap around the input length. Reads restart from the beginning
 * whenever the input runs short.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;
class LoopEffect(bool isEnabled) : SimpleEffectBase
{
    public override long Duration => isEnabled ? long.MaxValue : Input.Duration;

    protected override void seek(long position)
    {
        if (isEnabled && Input.Duration > 0)
        {
            // For example, seeking to 250000 in a 100000-sample input lands at 50000.
            position %= Input.Duration;
        }
        base.seek(position);
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        // An empty input would never fill the buffer, so return at once instead of looping.
        if (Input.Duration == 0)
        {
            return 0;
        }

        var readCount = 0;
        var previousCount = 0;
        var first = false;
        while (true)
        {
            readCount += base.read(destBuffer, offset + readCount, count - readCount);
            if (isEnabled)
            {
                if (readCount == count)
                {
                    break;
                }
                // If a rewind adds no samples, stop rather than spin forever. `first` makes sure
                // at least one rewind happens before this check.
                if (first && readCount == previousCount)
                {
                    break;
                }

                previousCount = readCount;
                first = true;
                // Rewinds through this class's own seek, which also wraps, before trying to fill
                // the rest of the request.
                seek(0);
                continue;
            }
            break;
        }
        return readCount;
    }

    protected override void Process(float[] destBuffer, int offset, int count)
    {
    }
}
