/*
 * Streams decoded audio from a media file track. The source may be unavailable; in that case it
 * reports 48000 Hz, zero duration and empty reads.
 */
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Project;
using System.Diagnostics.CodeAnalysis;
namespace YukkuriMovieMaker.Player.Audio.Items;
class AudioSource : AudioStreamBase
{
    private readonly IAudioFileSource? source;

    public override int Hz => source?.Hz ?? 48000;
    public override long Duration => TimeToPosition(source?.Duration ?? TimeSpan.Zero);

    public AudioSource(string filePath, int audioTrackIndex)
    {
        // A non-null source is handed to the disposer, so it is released together with this
        // stream.
        source = AudioFileSourceFactory.Create(filePath, audioTrackIndex);
        if (source != null)
        {
            disposer.Collect(source);
        }
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        if (source is not null)
        {
            return source.Read(destBuffer, offset, count);
        }
        else
        {
            return 0;
        }
    }

    protected override void seek(long position)
    {
        // The file source seeks by time, so the sample position is converted first.
        source?.Seek(PositionToTime(position));
    }
}
