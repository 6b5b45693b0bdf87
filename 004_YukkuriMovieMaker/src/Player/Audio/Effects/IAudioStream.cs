/*
 * An audio stream with a rate in Hz, a position and a duration; it can be moved by time or by a
 * long position, and it is read into float buffers.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

public interface IAudioStream : IDisposable
{
    int Hz { get; }
    long Position { get; }
    long Duration { get; }

    void Seek(TimeSpan time);
    void Seek(long position);
    int Read(float[] destBuffer, int offset, int count);
}
