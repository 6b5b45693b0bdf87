namespace YukkuriMovieMaker.Player.Audio;

/// <summary>
/// An output device for the mixed stream: interleaved float blocks are written while CanWrite,
/// Position is the time being heard, Volume and PlaybackRate are percentages.
/// </summary>
interface IAudioRenderer : IDisposable
{
    int Hz { get; }
    int Ch { get; }
    TimeSpan Position { get; }
    double Volume { get; set; }
    double PlaybackRate { get; set; }
    int BufferCounts { get; set; }
    bool CanWrite();
    void WriteBuffer(float[] buffer);
}
