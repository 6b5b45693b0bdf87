/*
 * Wraps a libavfilter graph that feeds source frames into a buffer source and reads filtered
 * frames from a buffer sink. RunGraph pushes one frame while keeping the caller's reference,
 * drains every frame the sink has ready and returns the last one through filteredFrame, which this
 * instance owns and overwrites on the next call. Teardown frees the graph and clears both filter
 * context pointers; Dispose also frees the two owned frames.
 */
using FFmpeg.AutoGen;
using System;
using System.Runtime.InteropServices;
using YukkuriMovieMaker.Commons;
using static FFmpeg.AutoGen.ffmpeg;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// 単一ソース フレームを ffmpeg の libavfilter にかけ、デインターレース後のフレームを返すラッパー。
/// "yadif" / "bwdif" / "nnedi" 等のフィルタ名をそのまま受け入れることができます。
/// </summary>
public sealed unsafe class FFmpegDeinterlaceFilterGraph : IDisposable
{
    /// <summary>
    /// Makes av_buffersrc_add_frame_flags take its own reference, so the caller's source frame
    /// stays intact after the push.
    /// </summary>
    private const int AV_BUFFERSRC_FLAG_KEEP_REF = 8;

    private readonly AVRational timeBase;
    private readonly bool topFieldFirst;
    private AVFilterGraph* filterGraph;
    private AVFilterContext* bufferSrcCtx;
    private AVFilterContext* bufferSinkCtx;
    private AVFrame* filteredFrame;
    private AVFrame* scratchFrame;
    private AVPixelFormat filterInputFmt;
    private int filterInputW;
    private int filterInputH;
    private bool tried;
    private bool ready;

    public bool IsReady => ready;

    public bool HasTried => tried;

    /// <summary>フィルタ グラフに対してフレーム 1 枚を渡し、デインターレース後のフレーム 1 枚を返す。</summary>
    private AVFrame* RunGraph(AVFrame* src)
    {
        // A negative return means the frame was not accepted; null is returned and filteredFrame
        // keeps its previous contents.
        if (ffmpeg.av_buffersrc_add_frame_flags(bufferSrcCtx, src, AV_BUFFERSRC_FLAG_KEEP_REF) < 0)
            return null;

        bool got = false;
        while (true)
        {
            // scratchFrame is unreferenced before each read; EAGAIN means the sink needs more
            // input and ends the drain normally.
            ffmpeg.av_frame_unref(scratchFrame);
            int ret = ffmpeg.av_buffersink_get_frame(bufferSinkCtx, scratchFrame);
            if (ret == ffmpeg.AVERROR(ffmpeg.EAGAIN)) break;
            if (ret < 0)
            {
                Log.Default.Write($"FFmpegDeinterlaceFilterGraph: av_buffersink_get_frame failed: {ret} ({AvErrorText(ret)})");
                break;
            }
            // Each drained frame replaces the previous one, so if the filter emits two frames for
            // one input only the second is returned.
            ffmpeg.av_frame_unref(filteredFrame);
            ffmpeg.av_frame_move_ref(filteredFrame, scratchFrame);
            got = true;
        }
        // The returned pointer remains owned by this instance and is valid only until the next
        // RunGraph or Dispose.
        if (!got) return null;

        return filteredFrame;
    }

    private void Teardown()
    {
        if (filterGraph != null)
        {
            AVFilterGraph* g = filterGraph;
            AVFilterGraph** gptr = &g;
            ffmpeg.avfilter_graph_free(gptr);
            filterGraph = null;
            bufferSrcCtx = null;
            bufferSinkCtx = null;
        }
    }

    /// <summary>
    /// Falls back to the code in hex if the native call throws.
    /// </summary>
    private static string AvErrorText(int err)
    {
        try
        {
            ulong bufSize = 1024;
            byte* buffer = stackalloc byte[(int)bufSize];
            ffmpeg.av_strerror(err, buffer, bufSize);
            return Marshal.PtrToStringAnsi((nint)buffer) ?? "";
        }
        catch { return $"0x{err:X8}"; }
    }

    /// <summary>
    /// The graph is freed first, then the two frames; each pointer is set to null, so a second call
    /// does nothing.
    /// </summary>
    public void Dispose()
    {
        Teardown();
        if (filteredFrame != null)
        {
            AVFrame* f = filteredFrame;
            AVFrame** fptr = &f;
            ffmpeg.av_frame_free(fptr);
            filteredFrame = null;
        }
        if (scratchFrame != null)
        {
            AVFrame* f = scratchFrame;
            AVFrame** fptr = &f;
            ffmpeg.av_frame_free(fptr);
            scratchFrame = null;
        }
    }
}
