/*
 * Stores the envelope values of one build and lets readers block until a frame is published, in
 * order, or until the builder terminates the session.
 */
namespace YukkuriMovieMaker.Player.Audio;

/// <summary>単一プレイバック世代の口パク準備状態。</summary>
internal sealed class LipSyncEnvelopeSession
{
    private readonly object gate = new();
    private readonly double[] values;
    private int publishedFrame = -1;
    private bool terminated;

    public LipSyncEnvelopeSession(int frameCount)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(frameCount);
        FrameCount = frameCount;
        // There is one slot per frame, from 0 through frameCount inclusive.
        values = new double[checked(frameCount + 1)];
    }
    public int FrameCount { get; }
    public int PublishedFrameCount { get { lock (gate) return publishedFrame + 1; } }

    public LipSyncEnvelopeWaitResult WaitForFrame(int frame, TimeSpan timeout)
    {
        if (frame < 0 || frame >= values.Length) return LipSyncEnvelopeWaitResult.Unavailable;
        // With InfiniteTimeSpan there is no deadline, and a zero timeout returns TimedOut at once
        // unless the frame is already published.
        bool infinite = timeout == System.Threading.Timeout.InfiniteTimeSpan;
        if (!infinite && timeout < TimeSpan.Zero) throw new ArgumentOutOfRangeException(nameof(timeout));
        long timeoutMilliseconds = infinite ? long.MaxValue : Math.Max(0, (long)Math.Ceiling(timeout.TotalMilliseconds));
        long started = Environment.TickCount64;
        lock (gate)
        {
            // Every wake-up rechecks the condition and subtracts the elapsed ticks from the
            // timeout, and Monitor.Wait releases the lock so that Publish can run.
            while (publishedFrame < frame && !terminated)
            {
                if (!infinite)
                {
                    long remaining = timeoutMilliseconds - (Environment.TickCount64 - started);
                    if (remaining <= 0) return LipSyncEnvelopeWaitResult.TimedOut;
                    Monitor.Wait(gate, TimeSpan.FromMilliseconds(Math.Min(remaining, int.MaxValue)));
                }
                else Monitor.Wait(gate);
            }
            // Unavailable here means the session ended before it reached the frame.
            return publishedFrame >= frame ? LipSyncEnvelopeWaitResult.Available : LipSyncEnvelopeWaitResult.Unavailable;
        }
    }
    public bool TryGetValue(int frame, out double value)
    {
        lock (gate)
        {
            if (frame >= 0 && frame <= publishedFrame)
            {
                value = values[frame];
                return true;
            }
        }
        value = 0;
        return false;
    }

    internal bool Publish(int frame, double value)
    {
        lock (gate)
        {
            if (terminated) return false;
            // Frames must arrive strictly in order, which keeps every index up to publishedFrame
            // filled.
            if (frame != publishedFrame + 1) throw new InvalidOperationException("口パク音量エンベロープは先頭から順に公開する必要があります。");
            values[frame] = value;
            publishedFrame = frame;
            // All waiters are woken so each can recheck its own frame.
            Monitor.PulseAll(gate);
            return true;
        }
    }
    internal void Complete()
    {
        lock (gate)
        {
            terminated = true;
            Monitor.PulseAll(gate);
        }
    }
    /// <summary>
    /// Fail and Cancel only terminate, exactly like Complete, and values that were already
    /// published stay readable.
    /// </summary>
    internal void Fail() => Complete();
    internal void Cancel() => Complete();
}
