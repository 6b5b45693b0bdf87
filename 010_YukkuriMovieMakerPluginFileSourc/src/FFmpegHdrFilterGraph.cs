using FFmpeg.AutoGen;
using System;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// The libavfilter graph that maps HDR frames to SDR for the video source. The source only holds
/// and disposes it, so this owns its graph and its output frame and frees both.
/// </summary>
public sealed unsafe class FFmpegHdrFilterGraph : IDisposable
{
    private AVFilterGraph* filterGraph;
    private AVFrame* filteredFrame;

    /// <summary>Freeing the graph also frees its filter contexts; the frame is freed after it.</summary>
    public void Dispose()
    {
        if (filterGraph != null)
        {
            AVFilterGraph* g = filterGraph;
            ffmpeg.avfilter_graph_free(&g);
            filterGraph = null;
        }
        if (filteredFrame != null)
        {
            AVFrame* f = filteredFrame;
            ffmpeg.av_frame_free(&f);
            filteredFrame = null;
        }
    }
}
