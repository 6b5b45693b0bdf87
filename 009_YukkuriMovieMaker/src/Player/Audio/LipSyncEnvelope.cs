/*
 * Computes a per-frame loudness envelope for lip sync. It reads an audio stream once from the
 * start, keeps a sliding window of squared samples and publishes the window's RMS to a session
 * frame by frame, so readers can use values while the build is still running.
 * EnvelopeCancellationSlot holds at most one cancellation source, so starting a new build cancels
 * the previous one. Every failure path terminates the session so that waiting readers wake.
 */
using YukkuriMovieMaker.Player.Audio.Effects;

namespace YukkuriMovieMaker.Player.Audio;

/// <summary>
/// 口パク音量エンベロープ構築のキャンセルを管理する。
/// </summary>
internal sealed class EnvelopeCancellationSlot : IDisposable
{
    private readonly object gate = new();
    private CancellationTokenSource? current;
    private bool disposed;

    /// <summary>
    /// The new source is installed before the previous one is cancelled, all under the lock, and
    /// the call throws once the slot is disposed.
    /// </summary>
    public CancellationTokenSource Replace()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            CancellationTokenSource next = new();
            CancellationTokenSource? previous = current;
            current = next;
            previous?.Cancel();
            return next;
        }
    }
    public void Complete(CancellationTokenSource source)
    {
        lock (gate)
        {
            // The slot is cleared only if it still holds this source, so an older build that
            // finishes cannot clear a newer one.
            if (ReferenceEquals(current, source)) current = null;
        }
    }
    public void CancelCurrent()
    {
        lock (gate)
        {
            CancellationTokenSource? previous = current;
            current = null;
            previous?.Cancel();
        }
    }
    public void Dispose()
    {
        lock (gate)
        {
            if (disposed) return;
            disposed = true;
            CancellationTokenSource? previous = current;
            current = null;
            previous?.Cancel();
        }
    }
}

/// <summary>口パク音量エンベロープ生成アルゴリズム。</summary>
internal static class LipSyncEnvelope
{
    private const int ChannelCount = 2;
    private const long MaxWindowSampleCount = 16_777_216;
    private const int ReadBufferLength = 16_384;

    /// <summary>オーディオを先頭からストリーミング走査し、フレームごとに算出した値をセッションへ発行します。</summary>
    public static bool Build(
        IAudioStream source,
        int fps,
        int smooth,
        int frameCount,
        LipSyncEnvelopeSession session,
        CancellationToken cancellationToken)
    {
        // Any exception, including cancellation, fails the session first to release waiters and
        // then propagates.
        try
        {
            return BuildCore(source, fps, smooth, frameCount, session, cancellationToken);
        }
        catch
        {
            session.Fail();
            throw;
        }
    }
    private static bool BuildCore(
        IAudioStream source,
        int fps,
        int smooth,
        int frameCount,
        LipSyncEnvelopeSession session,
        CancellationToken cancellationToken)
    {
        if (fps <= 0 || frameCount < 0 || smooth < 0 || session.FrameCount != frameCount)
        {
            session.Fail();
            return false;
        }

        long windowSampleCount;
        try
        {
            // The window length is smooth frames of audio in interleaved values, e.g. 48000 Hz,
            // smooth 3 and 30 fps give 4800 × 2 = 9600.
            windowSampleCount = checked((long)source.Hz * smooth / fps * ChannelCount);
        }
        catch (OverflowException)
        {
            session.Fail();
            return false;
        }

        // A smooth of 0 gives an empty window and fails, and the upper bound limits the queue's
        // memory.
        if (windowSampleCount <= 0 || windowSampleCount > MaxWindowSampleCount)
        {
            // 窓が空または大きすぎる場合は計算しない。
            session.Fail();
            return false;
        }

        // The initial capacity is capped, but the queue still grows to the full window.
        Queue<float> window = new(capacity: (int)Math.Min(windowSampleCount, 1_048_576));
        float[] buffer = new float[ReadBufferLength];
        long removeSamplePosition = 0;
        long readSamplePosition = 0;
        double sumSquares = 0;
        bool sourceExhausted = false;
        bool audioSampleWasRead = false;
        source.Seek(0);

        // The loop covers frames 0 through frameCount inclusive, matching the session's frameCount
        // + 1 slots.
        for (int frame = 0; frame <= frameCount; frame++)
        {
            cancellationToken.ThrowIfCancellationRequested();

            long centerSamplePosition;
            try
            {
                // The window starts (smooth + 1) / 2 frames before the frame and spans smooth
                // frames; e.g. frame 10 with smooth 3 starts at frame 8, which is value 25600 at
                // 48000 Hz and 30 fps, and early frames give a negative start that is clamped to
                // 0.
                centerSamplePosition = checked(source.Hz * (frame - ((long)smooth + 1) / 2) / fps * ChannelCount);
            }
            catch (OverflowException)
            {
                session.Fail();
                return false;
            }

            long endSamplePosition = checked(centerSamplePosition + windowSampleCount);
            long removeEnd = Math.Max(0, centerSamplePosition);
            while (removeSamplePosition < removeEnd && window.Count > 0)
            {
                sumSquares -= window.Dequeue();
                removeSamplePosition++;
            }

            // 窓が空なら削除位置を読み取り位置にそろえる。
            if (window.Count == 0) removeSamplePosition = readSamplePosition;

            // 窓の開始位置より前のサンプルは読み飛ばす。
            while (!sourceExhausted && readSamplePosition < removeEnd)
            {
                int request = (int)Math.Min(buffer.Length, removeEnd - readSamplePosition);
                int read = source.Read(buffer, 0, request);
                if (read <= 0)
                {
                    sourceExhausted = true;
                    break;
                }
                readSamplePosition += read;
                audioSampleWasRead = true;
                // Skipped values never enter the queue, so the remove position follows the read
                // position.
                removeSamplePosition = readSamplePosition;
            }

            long addEnd = Math.Max(0, endSamplePosition);
            while (!sourceExhausted && readSamplePosition < addEnd)
            {
                int request = (int)Math.Min(buffer.Length, addEnd - readSamplePosition);
                int read = source.Read(buffer, 0, request);
                if (read <= 0)
                {
                    sourceExhausted = true;
                    break;
                }
                for (int i = 0; i < read; i++)
                {
                    // Each interleaved value is squared separately, so both channels add to the
                    // same sum.
                    float sample = buffer[i] * buffer[i];
                    window.Enqueue(sample);
                    sumSquares += sample;
                }
                readSamplePosition += read;
                audioSampleWasRead = true;
            }

            // Dividing by the full window size even when fewer values are queued makes the level
            // fall toward zero at the edges, and the Max absorbs a slightly negative sum caused by
            // rounding.
            double value = Math.Sqrt(Math.Max(0, sumSquares) / windowSampleCount);
            if (!session.Publish(frame, value))
            {
                // A refused publish means the session was terminated, so this raises cancellation
                // if it was requested and otherwise stops quietly.
                cancellationToken.ThrowIfCancellationRequested();
                return false;
            }
        }

        // A stream that reports a duration but yielded no samples counts as a failure.
        if (!audioSampleWasRead && source.Duration > 0)
        {
            session.Fail();
            return false;
        }
        session.Complete();
        return true;
    }
}
