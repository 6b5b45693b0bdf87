/*
 * Sends audio through a processor chain only inside given sample windows and passes the input
 * through unchanged elsewhere. The chain is fed by PositionShiftStream, which subtracts
 * positionOffset before seeking the shared input, so the chain runs in a timeline shifted by
 * positionOffset. Because both paths read the same input, only one can be positioned at a time.
 * The two sync flags record which one is, and read re-seeks the other when it crosses a window
 * boundary.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal class GroupEffectChainEffect : EffectBase
{
    private readonly (long StartSample, long EndSample)[] windows;
    private readonly long positionOffset;
    private readonly IAudioStream chain;
    private readonly PositionShiftStream shiftedInput;

    // シーク時は片側だけシークし、もう片側は読み取りで必要になったときにシークする。
    private bool isChainSynced;
    private bool isInputSynced;

    public override int Hz => Input?.Hz ?? 0;

    public override long Duration => Input?.Duration ?? 0;

    public override IAudioStream? Input
    {
        get => base.Input;
        set
        {
            base.Input = value;
            if (shiftedInput != null)
            {
                shiftedInput.Input = value;
            }
        }
    }

    public GroupEffectChainEffect(
        IAudioStream input,
        IEnumerable<IAudioEffectProcessor> processors,
        IEnumerable<(long StartSample, long EndSample)> windows,
        long positionOffset)
    {
        // Empty or reversed windows are dropped and the rest sorted by start, which FindWindow and
        // NextWindowStart rely on to stop early.
        this.windows = windows.Where(x => x.StartSample < x.EndSample).OrderBy(x => x.StartSample).ToArray();
        this.positionOffset = positionOffset;

        shiftedInput = new PositionShiftStream(positionOffset);
        disposer.Collect(shiftedInput);

        IAudioStream stream = shiftedInput;
        // Each processor takes the previous stage as input, so they run in the given order
        // starting from shiftedInput, and all are disposed with this effect.
        foreach (var processor in processors)
        {
            processor.Input = stream;
            stream = processor;
            disposer.Collect(processor);
        }
        chain = stream;

        // Assigning through the property also hands the input to shiftedInput.
        Input = input;
        disposer.Collect(input);
    }

    protected override void seek(long position)
    {
        // Only the path that will be read first is positioned; the other is marked stale.
        if (FindWindow(position) is not null)
        {
            chain.Seek(position + positionOffset);
            isChainSynced = true;
            isInputSynced = false;
        }
        else
        {
            Input?.Seek(position);
            isInputSynced = true;
            isChainSynced = false;
        }
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var input = Input;
        // With no input, the buffer is zero-filled and reported as fully read.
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
            // Inside a window, reads up to its end through the chain, seeking the chain first if
            // the direct path was used last.
            if (FindWindow(position) is var (_, windowEnd))
            {
                length = (int)Math.Min(length, windowEnd - position);
                if (!isChainSynced)
                {
                    chain.Seek(position + positionOffset);
                    isChainSynced = true;
                    isInputSynced = false;
                }

                var read = SegmentGateEffect.ReadFully(chain, destBuffer, offset + written, length);
                written += read;
                // A short read zero-fills the rest of the piece, so read always returns count, and
                // marks the chain stale so the next piece seeks it again.
                if (read < length)
                {
                    var gap = length - read;
                    Array.Clear(destBuffer, offset + written, gap);
                    written += gap;
                    isChainSynced = false;
                }
            }
            else
            {
                // Outside any window, reads the input directly up to the next window's start, or
                // to the end of the request if none follows.
                var nextStart = NextWindowStart(position);
                length = nextStart == long.MaxValue ? length : (int)Math.Min(length, nextStart - position);
                if (!isInputSynced)
                {
                    input.Seek(position);
                    isInputSynced = true;
                    isChainSynced = false;
                }

                var read = SegmentGateEffect.ReadFully(input, destBuffer, offset + written, length);
                written += read;
                if (read < length)
                {
                    var gap = length - read;
                    Array.Clear(destBuffer, offset + written, gap);
                    written += gap;
                    isInputSynced = false;
                }
            }
        }
        return written;
    }

    /// <summary>
    /// Windows match when StartSample &lt;= position &lt; EndSample. With windows (100, 200) and
    /// (300, 400), position 250 gives null and NextWindowStart gives 300.
    /// </summary>
    private (long StartSample, long EndSample)? FindWindow(long position)
    {
        foreach (var window in windows)
        {
            if (position < window.StartSample) return null;
            if (position < window.EndSample) return window;
        }
        return null;
    }

    private long NextWindowStart(long position)
    {
        foreach (var window in windows)
        {
            if (position < window.StartSample) return window.StartSample;
        }
        return long.MaxValue;
    }

    /// <summary>
    /// Reports a duration positionOffset longer than its input and seeks the input positionOffset
    /// earlier, so chain position p reads input position p - positionOffset.
    /// </summary>
    private class PositionShiftStream : EffectBase
    {
        private readonly long positionOffset;

        public PositionShiftStream(long positionOffset)
        {
            this.positionOffset = positionOffset;
        }

        public override int Hz => Input?.Hz ?? 0;

        public override long Duration => (Input?.Duration ?? 0) + positionOffset;

        protected override void seek(long position)
        {
            Input?.Seek(position - positionOffset);
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            return Input?.Read(destBuffer, offset, count) ?? 0;
        }
    }
}
