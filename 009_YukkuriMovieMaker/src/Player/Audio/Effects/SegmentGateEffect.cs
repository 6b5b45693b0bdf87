/*
 * Passes the input only inside allowed sample ranges and writes silence elsewhere, always filling
 * the whole request. The input is seeked lazily: seek touches it only when landing inside a range,
 * and read re-seeks on entering a range after silence or after a short read. ReadFully, also used
 * by GroupEffectChainEffect, repeats reads until the count is met or the stream returns nothing.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal partial class SegmentGateEffect : EffectBase
{
    private readonly (long StartSample, long EndSample)[] allowedRanges;
    private bool isInputSynced;

    public override int Hz => Input?.Hz ?? 0;

    public override long Duration => Input?.Duration ?? 0;

    public SegmentGateEffect(IAudioStream input, IEnumerable<(long StartSample, long EndSample)> allowedRanges)
    {
        Input = input;
        disposer.Collect(input);

        // Empty ranges are dropped and the rest sorted by start so FindRange and NextRangeStart
        // can stop at the first range starting after the position.
        this.allowedRanges = allowedRanges
            .Where(x => x.StartSample < x.EndSample)
            .OrderBy(x => x.StartSample)
            .ToArray();
    }

    protected override void seek(long position)
    {
        // 無音区間ではソースを駆動しない。無音→有音の境界では読み取り時にソースへシークする。
        if (IsAllowed(position))
        {
            Input?.Seek(position);
            isInputSynced = true;
        }
        else
        {
            isInputSynced = false;
        }
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var input = Input;
        if (input is null)
        {
            Array.Clear(destBuffer, offset, count);
            return count;
        }

        var written = 0;
        while (written < count)
        {
            var position = Position + written;
            var length = count - written;
            // Inside a range, reads up to its end; a short read zero-fills the remainder and
            // forces a seek next time.
            if (FindRange(position) is var (_, rangeEnd))
            {
                length = (int)Math.Min(length, rangeEnd - position);
                if (!isInputSynced)
                {
                    input.Seek(position);
                    isInputSynced = true;
                }

                var read = ReadFully(input, destBuffer, offset + written, length);
                written += read;
                if (read < length)
                {
                    var gap = length - read;
                    Array.Clear(destBuffer, offset + written, gap);
                    written += gap;
                    isInputSynced = false;
                }
            }
            else
            {
                // Outside ranges, zeros are written up to the next range start, or to the end of
                // the request if none follows, without reading the input, so it is marked
                // unsynced.
                var nextStart = NextRangeStart(position);
                length = nextStart == long.MaxValue ? length : (int)Math.Min(length, nextStart - position);
                Array.Clear(destBuffer, offset + written, length);
                written += length;
                isInputSynced = false;
            }
        }
        return written;
    }

    private (long StartSample, long EndSample)? FindRange(long position)
    {
        foreach (var range in allowedRanges)
        {
            if (position < range.StartSample) return null;
            if (position < range.EndSample) return range;
        }
        return null;
    }

    private long NextRangeStart(long position)
    {
        foreach (var range in allowedRanges)
        {
            if (position < range.StartSample) return range.StartSample;
        }
        return long.MaxValue;
    }

    internal static int ReadFully(IAudioStream stream, float[] destBuffer, int offset, int count)
    {
        var written = 0;
        while (written < count)
        {
            var read = stream.Read(destBuffer, offset + written, count - written);
            // Stops on a read of zero or less and returns what was actually read, which may be
            // less than count.
            if (read <= 0) break;
            written += read;
        }
        return written;
    }
}
