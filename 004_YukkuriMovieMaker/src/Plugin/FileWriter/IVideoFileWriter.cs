namespace YukkuriMovieMaker.Plugin.FileWriter;

/// <summary>
/// Writes the rendered output to a file; <see cref="IVideoFileWriter2"/> adds the video frames.
/// </summary>
public interface IVideoFileWriter
{
    /// <summary>Which streams (video, audio) this writer takes.</summary>
    VideoFileWriterSupportedStreams SupportedStreams { get; }

    /// <summary>Interleaved float samples of the timeline's audio.</summary>
    void WriteAudio(float[] samples);
}
