/*
 * Opens a media file with FFmpeg, picks its best video stream and decoder, and exposes decoded
 * frames as a Direct2D image centred on the origin. OpenInput must fill fmt before
 * SetupVideoStream runs. SetupVideoStream opens the codec, first trying a hardware-capable decoder
 * unless its key is already cached as lacking hardware, then derives size, pixel aspect, frame
 * rate, duration, key-frame spacing, rotation, HDR and interlace state for the later steps.
 * CreateOutputResources builds a bitmap → Premultiply → AffineTransform2D chain whose result is
 * Output. Update maps a caller time onto stream time, returns when the cached frame interval
 * already covers it, and otherwise seeks and decodes or decodes forward.
 */
using System;
using System.Runtime.InteropServices;
using FFmpeg.AutoGen;
using SharpGen.Runtime;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using static FFmpeg.AutoGen.AVHWDeviceType;
using AutoGen = FFmpeg.AutoGen.ffmpeg;
using static FFmpeg.AutoGen.AVPixelFormat;
using static FFmpeg.AutoGen.AVColorTransferCharacteristic;
using static FFmpeg.AutoGen.AVColorPrimaries;
using static FFmpeg.AutoGen.AVColorSpace;
using static FFmpeg.AutoGen.AVColorRange;
using PixelFormat = Vortice.DCommon.PixelFormat;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

public partial class FFmpegVideoFileSource : IVideoFileSource, IDisposable
{
    /// <summary>
    /// Value of FFmpeg's AV_CODEC_HW_CONFIG_METHOD_HW_DEVICE_CTX flag, defined locally in the same
    /// way as AVSEEK_FLAG_BACKWARD below.
    /// </summary>
    private const int AV_CODEC_HW_CONFIG_METHOD_HW_DEVICE_CTX = 1;
    // av_seek_frame 系の flag 値 (libavformat/avformat.h):
    //   AVSEEK_FLAG_BACKWARD = 1 のみ必要なため定数を直接定義する。
    private const int AVSEEK_FLAG_BACKWARD = 1;

    /// <summary>
    /// Owns the bitmap, both effects and the output image. Dispose(true) disposes it only after
    /// detaching the effect inputs.
    /// </summary>
    private readonly YukkuriMovieMaker.Commons.DisposeCollector disposer = new();

    /// <summary>
    /// Device context that creates the output bitmap and effects, so Output belongs to this device
    /// and not to the decode devices.
    /// </summary>
    private readonly IGraphicsDevicesAndContext devices;

    private GraphicsDevices? decodeDevices;
    /// <summary>
    /// Its D3D11 device is wrapped for FFmpeg by TryCreateSharedD3D11DeviceContext. Cleanup
    /// disposes it only after the codec and hwDeviceCtx that reference that device have been freed.
    /// </summary>
    private IGraphicsDevicesAndContext? decodeContext;
    private CrossDeviceFrameBridge? bridge;
    private ID2D1Bitmap? bitmap;
    private Premultiply? premultiplyEffect;
    private AffineTransform2D? centeringEffect;
    private ID2D1Image? output;

    private FFmpegD3D11VideoProcessor? gpuProcessor;
    private bool gpuPathTried;

    /// <summary>
    /// When set, TryProcessFrameOnMf passes hardware frames to it and sends its bitmap straight
    /// into centeringEffect, bypassing the CPU bitmap and the premultiply step.
    /// </summary>
    private FFmpegMfVideoProcessor? mfProcessor;
    private bool mfPathTried;
    private bool mfPathReady;

    private FFmpegHdrFilterGraph? hdrFilter;
    private FFmpegDeinterlaceFilterGraph? deinterlaceFilter;

    /// <summary>
    /// Native FFmpeg objects. Each is freed and nulled by Cleanup, so a partly completed setup can
    /// still be torn down.
    /// </summary>
    private unsafe AVFormatContext* fmt;
    private unsafe AVCodecContext* codecCtx;
    private unsafe AVBufferRef* hwDeviceCtx;
    private unsafe AVFrame* frame;
    private unsafe AVFrame* swFrame;
    private unsafe AVPacket* packet;
    private unsafe SwsContext* swsCtx;

    private int videoStreamIndex;
    /// <summary>
    /// Stream time base, used for every conversion between stream timestamps and 100 ns TimeSpan
    /// ticks.
    /// </summary>
    private AVRational timeBase;
    private AVPixelFormat hwPixFmt = AV_PIX_FMT_NONE;
    private AVPixelFormat swsSrcFmt = AV_PIX_FMT_NONE;
    /// <summary>
    /// Kept in a field because a managed delegate passed to native code must stay referenced, or
    /// the GC may collect it while FFmpeg still calls it. Cleanup clears it only after codecCtx is
    /// freed.
    /// </summary>
    private AVCodecContext_get_format? getFormatDelegate;
    private bool loggedHwFormatNegotiation;
    private bool hwFormatNegotiated;
    private bool hwFormatRejected;

    private int width;
    private int height;
    /// <summary>
    /// Width after horizontal pixel-aspect scaling. Height is never scaled.
    /// </summary>
    private int displayWidth;
    private double pixelAspectRatioX;
    /// <summary>
    /// Clockwise display rotation in degrees, normalised to 0, 90, 180 or 270 by ExtractRotation.
    /// </summary>
    private int rotation;
    private int fpsNumerator;
    private int fpsDenominator;
    /// <summary>
    /// Estimated distance between key frames. Update decodes forward when a jump is within this
    /// span and seeks when it is beyond it.
    /// </summary>
    private TimeSpan keyFrameSpan;
    /// <summary>
    /// Set for MPEG-TS and MPEG-PS input, where SeekAndDecode starts with a 2 s backoff.
    /// </summary>
    private bool isIndexlessSeekFormat;

    // AV_COLOR_TRC_SMPTE2084 (16) / AV_COLOR_TRC_ARIB_STD_B67 (18)
    private bool isHdrInput;
    private bool isHlg;
    private bool isInterlacedInput;
    private bool interlaceTopFieldFirst = true;
    private bool interlaceLatched;

    /// <summary>
    /// Stream-level colour tags. DetectHdr fills unspecified values for HDR input, and the
    /// frame-level tags are coalesced with them.
    /// </summary>
    private AVColorTransferCharacteristic streamColorTrc;
    private AVColorPrimaries streamColorPrimaries;
    private AVColorSpace streamColorSpace;
    private AVColorRange streamColorRange;

    /// <summary>
    /// Reused scratch buffer for ClearBitmap. It grows as needed and is never shrunk.
    /// </summary>
    private byte[]? bgraBuffer;

    /// <summary>
    /// currentTime and currentDuration form the half-open interval [currentTime, currentTime +
    /// currentDuration), in absolute stream time, that the shown frame covers. A zero duration
    /// means no frame is valid and forces a seek.
    /// </summary>
    private TimeSpan currentTime;
    private TimeSpan currentDuration;
    private bool isFirstUpdate;
    /// <summary>
    /// Stays true after ClearBitmap until a frame is uploaded again, so repeated clears skip the
    /// copy.
    /// </summary>
    private bool isCleared;

    // ストリーム先頭時刻 (起点時刻)。
    private TimeSpan streamStartTime;

    // send_packet は EAGAIN で戻ることがあるため、
    // 次の DecodeUntil 呼び出しで再送する場合は次の packet を read しない。
    private bool pendingResend;

    private bool loggedFirstUpdate; // Update() 開始ログ
    private bool loggedFirstSeek; // SeekTo 実行ログ
    private bool loggedFirstDecodeIter; // DecodeUntil ループ開始ログ
    private bool loggedFirstUpload; // UploadFrameToBitmap 呼び出しログ
    private bool loggedFirstSwsScale; // sws_scale 成功ログ
    private bool loggedFirstBitmapCopy; // CopyFromMemory 完了ログ
    private bool loggedSwsScaleFailure; // sws_scale 失敗ログ
    private bool loggedSwsContextFailure; // sws_getContext 失敗ログ
    private bool loggedSwsColorspaceDetails;
    private bool loggedSwsColorspaceDetailsFailure;
    /// <summary>
    /// Settings last applied successfully by sws_setColorspaceDetails. When a frame has identical
    /// settings, the call is skipped.
    /// </summary>
    private AVColorSpace appliedSwsColorSpace = AVCOL_SPC_UNSPECIFIED;
    private AVColorRange appliedSwsColorRange = AVCOL_RANGE_UNSPECIFIED;
    private AVColorPrimaries appliedSwsPrimaries = AVCOL_PRI_UNSPECIFIED;
    private AVPixelFormat appliedSwsPixelFormat = AV_PIX_FMT_NONE;
    // sws の色空間詳細設定が非サポートであることが判明したピクセルフォーマット
    private AVPixelFormat unsupportedSwsColorspacePixelFormat = AV_PIX_FMT_NONE;
    /// <summary>
    /// Destination frame for software scaling. Cleanup frees it.
    /// </summary>
    private unsafe AVFrame* swsDstFrame;

    private bool disposedValue;

    /// <summary>
    /// Absolute end of the stream. With streamStartTime 1.5 s and Duration 10 s it is 11.5 s.
    /// </summary>
    private TimeSpan EndTimeAbs => streamStartTime + Duration;

    public TimeSpan Duration { get; private set; }
    public ID2D1Image Output => output;

    /// <summary>
    /// Update returns immediately while this is false.
    /// </summary>
    public bool IsReadable { get; }

    /// <summary>
    /// Opens through a local pointer, because avformat_open_input writes the context through the
    /// address it is given. The field is assigned before stream-info probing, so Cleanup still
    /// closes the input when probing fails.
    /// </summary>
    private unsafe bool OpenInput(string path)
    {
        AVFormatContext* fmt = null;
        if (AutoGen.avformat_open_input(&fmt, path, null, null) < 0)
        {
            return false;
        }

        this.fmt = fmt;

        string formatName = Marshal.PtrToStringAnsi((nint)fmt->iformat->name) ?? "";
        // These containers seek poorly on timestamps, so SeekAndDecode starts from an earlier
        // point for them.
        isIndexlessSeekFormat = formatName is "mpegts" or "mpegtsraw" or "mpeg";

        if (AutoGen.avformat_find_stream_info(fmt, null) < 0)
        {
            return false;
        }

        return true;
    }

    private unsafe bool SetupVideoStream()
    {
        AVCodec* codec = null;
        // Also returns the default decoder for the chosen stream through the codec pointer.
        videoStreamIndex = AutoGen.av_find_best_stream(fmt, AVMediaType.AVMEDIA_TYPE_VIDEO, -1, -1, &codec, 0);
        if (videoStreamIndex < 0 || (IntPtr)codec == IntPtr.Zero)
        {
            return false;
        }

        AVStream* stream = fmt->streams[videoStreamIndex];
        timeBase = stream->time_base;

        // Only a positive start time shifts the timeline. An unset or negative start leaves
        // streamStartTime at zero. Example: start_time 90000 at time base 1/90000 gives 10,000,000
        // ticks, which is 1 s.
        if (stream->start_time != ffmpeg.AV_NOPTS_VALUE && stream->start_time > 0)
        {
            long startTicks = AutoGen.av_rescale_q(
                stream->start_time,
                timeBase,
                new AVRational { num = 1, den = 10_000_000 });
            streamStartTime = TimeSpan.FromTicks(startTicks);
        }

        (AVCodecID Id, int Width, int Height, int Format) capKey = (codec->id, stream->codecpar->width, stream->codecpar->height, stream->codecpar->format);
        AVCodec* preferred = hardwareOnlyDecoderUnavailable.ContainsKey(capKey)
            ? null
            : FindHardwareCapableDecoder(codec);
        if (preferred != null)
        {
            string defaultName = Marshal.PtrToStringAnsi((nint)codec->name) ?? "?";
            string preferredName = Marshal.PtrToStringAnsi((nint)preferred->name) ?? "?";
            Log.Default.Write($"FFmpegVideoFileSource: 既定デコーダ {defaultName} は HW 非対応のため HW 対応デコーダ {preferredName} を先に試します");
            // The probe runs only when the preferred decoder opened. An open failure counts as
            // Inconclusive.
            HardwareProbeResult probe = OpenCodec(preferred, stream)
                ? ProbeHardwareDecoding()
                : HardwareProbeResult.Inconclusive;
            if (probe == HardwareProbeResult.Negotiated)
            {
                Log.Default.Write(
                    "FFmpegVideoFileSource: HW 対応デコーダ " + preferredName + " を採用");
            }
            else
            {
                // Only a definite HardwareUnavailable is cached. An Inconclusive result lets later
                // instances try the preferred decoder again.
                if (probe == HardwareProbeResult.HardwareUnavailable)
                {
                    hardwareOnlyDecoderUnavailable.TryAdd(capKey, 0);
                }
                Log.Default.Write($"FFmpegVideoFileSource: {preferredName} で HW デコードを確立できなかったため既定デコーダ {defaultName} で開き直します (probe={probe})");
                // OpenCodec overwrites codecCtx, so the preferred decoder's context must be closed
                // before reopening with the default decoder.
                CloseCodec();
                if (!OpenCodec(codec, stream))
                {
                    return false;
                }
            }
        }
        else if (!OpenCodec(codec, stream))
        {
            return false;
        }

        // Codec-context dimensions win when set, and the stream parameters are the fallback. Setup
        // fails if either dimension stays non-positive.
        width = codecCtx->width > 0 ? codecCtx->width : stream->codecpar->width;
        height = codecCtx->height > 0 ? codecCtx->height : stream->codecpar->height;
        if (width <= 0 || height <= 0)
        {
            return false;
        }

        displayWidth = width;
        pixelAspectRatioX = 1d;
        // Only a valid, non-square sample aspect changes displayWidth. Example: width 1440 with
        // SAR 4/3 gives pixelAspectRatioX 1.333 and displayWidth 1920.
        AVRational sampleAspectRatio = AutoGen.av_guess_sample_aspect_ratio(fmt, stream, null);
        if (sampleAspectRatio.num > 0 && sampleAspectRatio.den > 0
            && sampleAspectRatio.num != sampleAspectRatio.den)
        {
            pixelAspectRatioX = (double)sampleAspectRatio.num / sampleAspectRatio.den;
            displayWidth = System.Math.Max(1, (int)System.Math.Round(width * pixelAspectRatioX));
        }
        // Falls back to r_frame_rate when avg_frame_rate is unset. If both are invalid, the fps
        // fields stay zero, and the frame-count duration and key-frame span are skipped.
        AVRational fps = stream->avg_frame_rate;
        if (fps.num <= 0 || fps.den <= 0)
        {
            fps = stream->r_frame_rate;
        }
        if (fps.num > 0 && fps.den > 0)
        {
            fpsNumerator = fps.num;
            fpsDenominator = fps.den;
        }

        // Duration sources in order: stream duration, container duration in AV_TIME_BASE units,
        // frame count divided by frame rate, then a full packet scan.
        if (stream->duration > 0)
        {
            long durationTicks = AutoGen.av_rescale_q(
                stream->duration,
                timeBase,
                new AVRational { num = 1, den = 10_000_000 });
            Duration = SpanFromAbsoluteDurationTicks(durationTicks);
        }
        else if (fmt->duration > 0)
        {
            AVRational timeBaseQ = AutoGen.av_get_time_base_q();
            long durationTicks = AutoGen.av_rescale_q(
                fmt->duration,
                timeBaseQ,
                new AVRational { num = 1, den = 10_000_000 });
            Duration = SpanFromAbsoluteDurationTicks(durationTicks);
        }
        else if (stream->nb_frames > 0 && fpsNumerator > 0 && fpsDenominator > 0)
        {
            // Example: 300 frames at 30000/1001 give 300 × 10,000,000 × 1001 / 30000 = 100,100,000
            // ticks, which is 10.01 s.
            long durationTicks = stream->nb_frames * 10_000_000L * fpsDenominator / fpsNumerator;
            Duration = System.TimeSpan.FromTicks(durationTicks);
        }
        else
        {
            Duration = EstimateDurationByPacketScan();
        }

        // When the container gives no frame count, it is estimated from Duration × fps. A stream
        // counted as exactly one frame fails setup.
        long totalFrames = stream->nb_frames;
        if (totalFrames <= 0 && Duration > TimeSpan.Zero && fpsNumerator > 0 && fpsDenominator > 0)
        {
            totalFrames = (long)Math.Round(Duration.TotalSeconds * fpsNumerator / fpsDenominator);
        }
        if (totalFrames == 1)
        {
            return false;
        }

        if (fpsNumerator > 0 && fpsDenominator > 0)
        {
            // The GOP size defaults to 60 frames when unknown. Example: 60 frames at 30/1 gives
            // 20,000,000 ticks, which is 2 s. The result is never below 1 s.
            long gopSize = codecCtx->gop_size > 0 ? codecCtx->gop_size : 60;
            long keyFrameSpanTicks = gopSize * 10_000_000L * fpsDenominator / fpsNumerator;
            keyFrameSpan = System.TimeSpan.FromTicks(Math.Max(keyFrameSpanTicks, 10_000_000L));
        }

        ExtractRotation(stream);

        DetectHdr(stream);

        DetectInterlace(stream);

        // Logging failures are swallowed so they cannot fail an otherwise successful setup.
        try
        {
            AVRational r = stream->avg_frame_rate;
            AVRational rFrame = stream->r_frame_rate;
            Log.Default.Write(
                $"FFmpegVideoFileSource: stream info size={width}x{height} display={displayWidth}x{height} sar={pixelAspectRatioX:0.###} coded={codecCtx->coded_width}x{codecCtx->coded_height} rot={rotation} " +
                $"avg_frame_rate={r.num}/{r.den} r_frame_rate={rFrame.num}/{rFrame.den} " +
                $"timeBase={timeBase.num}/{timeBase.den} gop={codecCtx->gop_size} " +
                $"keyFrameSpan={FormatTs(keyFrameSpan)} Duration={FormatTs(Duration)} " +
                $"hwPixFmt={hwPixFmt} isHdr={isHdrInput} isHlg={isHlg} " +
                $"fieldOrder={stream->codecpar->field_order} isInterlaced={isInterlacedInput} tff={interlaceTopFieldFirst}");
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Converts an absolute end time into a length by subtracting the stream start. If that would
    /// leave zero or less, the raw value is used. Example: start 2 s and end 12 s give 10 s, while
    /// end 1 s stays 1 s.
    /// </summary>
    private TimeSpan SpanFromAbsoluteDurationTicks(long ticks)
    {
        long relative = ticks - streamStartTime.Ticks;
        return TimeSpan.FromTicks(relative > 0 ? relative : ticks);
    }

    /// <summary>
    /// Reads every packet, keeping the last video pts and the last positive packet duration. It
    /// then rewinds and flushes the decoder. It falls back to 24 hours when the packet cannot be
    /// allocated, no timed video packet exists, or the end is not after the start. Example: pts
    /// 900000 plus duration 3000 at 1/90000 gives 10.033 s before the start time is subtracted.
    /// </summary>
    private unsafe TimeSpan EstimateDurationByPacketScan()
    {
        AVPacket* scanPacket = AutoGen.av_packet_alloc();
        if ((IntPtr)scanPacket == IntPtr.Zero)
        {
            return TimeSpan.FromHours(24);
        }

        long lastPts = ffmpeg.AV_NOPTS_VALUE;
        long lastDur = 0;
        try
        {
            while (AutoGen.av_read_frame(fmt, scanPacket) >= 0)
            {
                try
                {
                    if (scanPacket->stream_index == videoStreamIndex && scanPacket->pts != ffmpeg.AV_NOPTS_VALUE)
                    {
                        lastPts = scanPacket->pts;
                        if (scanPacket->duration > 0)
                        {
                            lastDur = scanPacket->duration;
                        }
                    }
                }
                finally
                {
                    AutoGen.av_packet_unref(scanPacket);
                }
            }
        }
        finally
        {
            AutoGen.av_packet_free(&scanPacket);
        }

        // The scan consumed the demuxer position, so it returns to the first key frame and drops
        // decoder state before any real decoding.
        AutoGen.avformat_seek_file(fmt, videoStreamIndex, long.MinValue, 0, 0, AVSEEK_FLAG_BACKWARD);
        AutoGen.avcodec_flush_buffers(codecCtx);

        if (lastPts == ffmpeg.AV_NOPTS_VALUE)
        {
            return TimeSpan.FromHours(24);
        }

        long rawEndTicks = AutoGen.av_rescale_q(lastPts + lastDur, timeBase, new AVRational { num = 1, den = 10_000_000 });
        long relativeTicks = rawEndTicks - streamStartTime.Ticks;
        if (relativeTicks <= 0)
        {
            return TimeSpan.FromHours(24);
        }
        return TimeSpan.FromTicks(relativeTicks);
    }

    /// <summary>
    /// PQ (SMPTE 2084) and HLG (ARIB STD-B67) transfers mark HDR input. Their unspecified
    /// primaries, matrix and range default to BT.2020, BT.2020 non-constant luminance and limited
    /// (MPEG) range.
    /// </summary>
    private unsafe void DetectHdr(AVStream* stream)
    {
        AVCodecParameters* par = stream->codecpar;
        AVColorTransferCharacteristic trc = par->color_trc;
        isHdrInput = trc == AVCOL_TRC_SMPTE2084 || trc == AVCOL_TRC_ARIB_STD_B67;
        isHlg = trc == AVCOL_TRC_ARIB_STD_B67;

        streamColorTrc = par->color_trc;
        streamColorPrimaries = par->color_primaries;
        streamColorSpace = par->color_space;
        streamColorRange = par->color_range;
        if (isHdrInput)
        {
            if (streamColorPrimaries == AVCOL_PRI_UNSPECIFIED)
            {
                streamColorPrimaries = AVCOL_PRI_BT2020;
            }
            if (streamColorSpace == AVCOL_SPC_UNSPECIFIED)
            {
                streamColorSpace = AVCOL_SPC_BT2020_NCL;
            }
            if (streamColorRange == AVCOL_RANGE_UNSPECIFIED)
            {
                streamColorRange = AVCOL_RANGE_MPEG;
            }
        }
    }

    /// <summary>
    /// TT and TB field orders are treated as top-field-first, BB and BT as bottom-field-first. Any
    /// other order, including unknown, counts as progressive.
    /// </summary>
    private unsafe void DetectInterlace(AVStream* stream)
    {
        switch (stream->codecpar->field_order)
        {
            case AVFieldOrder.AV_FIELD_TT:
            case AVFieldOrder.AV_FIELD_TB:
                isInterlacedInput = true;
                interlaceTopFieldFirst = true;
                break;
            case AVFieldOrder.AV_FIELD_BB:
            case AVFieldOrder.AV_FIELD_BT:
                isInterlacedInput = true;
                interlaceTopFieldFirst = false;
                break;
            default:
                isInterlacedInput = false;
                break;
        }
    }

    /// <summary>
    /// Reads the display matrix from the coded side data, which must hold at least nine 32-bit
    /// values. av_display_rotation_get returns a counterclockwise angle, which is negated, snapped
    /// to a multiple of 90 and wrapped into 0..359. Example: 90 becomes -90 and then 270, and -90
    /// becomes 90.
    /// </summary>
    private unsafe void ExtractRotation(AVStream* stream)
    {
        AVCodecParameters* par = stream->codecpar;
        if ((IntPtr)par == IntPtr.Zero || (IntPtr)par->coded_side_data == IntPtr.Zero || par->nb_coded_side_data <= 0)
        {
            return;
        }

        AVPacketSideData* sidePtr = ffmpeg.av_packet_side_data_get(
            par->coded_side_data, par->nb_coded_side_data, AVPacketSideDataType.AV_PKT_DATA_DISPLAYMATRIX);
        if ((IntPtr)sidePtr == IntPtr.Zero || (IntPtr)sidePtr->data == IntPtr.Zero || sidePtr->size < (int)(9u * sizeof(uint)))
        {
            return;
        }

        int_array9 intMatrix = default;
        int* matrixData = (int*)sidePtr->data;
        for (uint i = 0; i < 9; i++)
        {
            intMatrix[i] = matrixData[i];
        }

        double angle = AutoGen.av_display_rotation_get(ref intMatrix);
        if (double.IsNaN(angle))
        {
            return;
        }

        int normalized = (int)Math.Round(-angle / 90.0) * 90;
        normalized = ((normalized % 360) + 360) % 360;
        rotation = normalized;
    }

    /// <summary>
    /// Writes codecCtx directly, so on failure the partly set-up context stays there for CloseCodec
    /// or Cleanup to free. Hardware setup happens before avcodec_open2 because a device must be
    /// attached before the decoder opens.
    /// </summary>
    private unsafe bool OpenCodec(AVCodec* codec, AVStream* stream)
    {
        codecCtx = AutoGen.avcodec_alloc_context3(codec);
        if ((IntPtr)codecCtx == IntPtr.Zero)
        {
            return false;
        }

        if (AutoGen.avcodec_parameters_to_context(codecCtx, stream->codecpar) < 0)
        {
            return false;
        }

        // Lets the decoder interpret packet timestamps in the stream's own time base.
        codecCtx->pkt_timebase = timeBase;

        TrySetupHardwareAcceleration(codec);

        // A thread count of zero asks FFmpeg to choose automatically, with frame and slice
        // threading both allowed.
        codecCtx->thread_count = 0;
        codecCtx->thread_type = ffmpeg.FF_THREAD_FRAME | ffmpeg.FF_THREAD_SLICE;

        if (AutoGen.avcodec_open2(codecCtx, codec, null) < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Wraps decodeContext's existing D3D11 device in an FFmpeg D3D11VA device context, so decoded
    /// textures live on that device. Returns 0 with the context in outDevice, or a negative code
    /// with outDevice null and the partial context released. decodeContext must already exist.
    /// </summary>
    private unsafe int TryCreateSharedD3D11DeviceContext(AVBufferRef** outDevice)
    {
        *outDevice = null;
        AVBufferRef* dev = AutoGen.av_hwdevice_ctx_alloc(AV_HWDEVICE_TYPE_D3D11VA);
        if ((IntPtr)dev == IntPtr.Zero)
        {
            return -1;
        }

        try
        {
            AVD3D11VADeviceContext* devCtx = (AVD3D11VADeviceContext*)
                ((AVHWDeviceContext*)dev->data)->hwctx;
            IntPtr rawDevice = ((SharpGen.Runtime.CppObject)decodeContext!.D3D.Device).NativePointer;
            // FFmpeg's device context releases the device it holds when it is freed, so it gets
            // its own reference and the managed wrapper's reference stays valid.
            Marshal.AddRef(rawDevice);
            devCtx->device = (global::FFmpeg.AutoGen.ID3D11Device*)rawDevice;

            int ret = AutoGen.av_hwdevice_ctx_init(dev);
            if (ret < 0)
            {
                AVBufferRef* tmpDev = dev;
                AutoGen.av_buffer_unref(&tmpDev);
                return ret;
            }

            *outDevice = dev;
            return 0;
        }
        catch (Exception ex)
        {
            Log.Default.Write("FFmpegVideoFileSource: TryCreateSharedD3D11DeviceContext 例外: " + ex.Message, ex);
            AVBufferRef* tmpDev = dev;
            AutoGen.av_buffer_unref(&tmpDev);
            return -1;
        }
    }

    /// <summary>
    /// Creates the bitmap with no initial data at coded size, in premultiplied BGRA, and feeds it
    /// through Premultiply into the affine transform. Must run after SetupVideoStream, because it
    /// reads width, height, displayWidth, pixelAspectRatioX and rotation.
    /// </summary>
    private void CreateOutputResources()
    {
        bitmap = devices.DeviceContext.CreateBitmap(
            new SizeI(width, height),
            IntPtr.Zero,
            0,
            new BitmapProperties(new PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied)));
        disposer.Collect(bitmap);

        premultiplyEffect = new Premultiply(devices.DeviceContext);
        disposer.Collect(premultiplyEffect);
        premultiplyEffect.SetInput(0, bitmap, true);

        centeringEffect = new AffineTransform2D(devices.DeviceContext);
        disposer.Collect(centeringEffect);
        
        // The Output wrapper is disposed right after linking. The effect graph keeps its own
        // connection.
        using (ID2D1Image outputBitmap = premultiplyEffect.Output)

        {
            centeringEffect.SetInput(0, outputBitmap, true);
        }


        // System.Numerics uses row vectors, so scale applies first, then translation, then
        // rotation about the origin. Example: 1440x1080 at SAR 4/3 is stretched to 1920 wide,
        // moved by (-960, -540) and rotated. An odd height of 1081 moves by -541 because of Floor.
        System.Numerics.Matrix3x2 pixelAspectScale = System.Numerics.Matrix3x2.CreateScale((float)pixelAspectRatioX, 1f);
        System.Numerics.Matrix3x2 translation = System.Numerics.Matrix3x2.CreateTranslation(
            MathF.Floor(-displayWidth / 2.0f),
            MathF.Floor(-height / 2.0f));
        System.Numerics.Matrix3x2 rotationMatrix = System.Numerics.Matrix3x2.CreateRotation(rotation / 180.0f * MathF.PI);
        centeringEffect.TransformMatrix = pixelAspectScale * translation * rotationMatrix;

        output = centeringEffect.Output;
        disposer.Collect(output);
    }

    public void Update(TimeSpan time)
    {
        if (!IsReadable)
        {
            return;
        }

        if (!loggedFirstUpdate)
        {
            loggedFirstUpdate = true;
            Log.Default.Write($"FFmpegVideoFileSource: first Update time={FormatTs(time)} Duration={FormatTs(Duration)} streamStartTime={FormatTs(streamStartTime)}");
        }

        // Callers pass time relative to the first frame. From here on, all comparisons use
        // absolute stream time.
        time += streamStartTime;

        if (time < streamStartTime || Duration <= TimeSpan.Zero)
        {
            ClearBitmap();
            currentTime = time;
            currentDuration = TimeSpan.Zero;
            return;
        }

        // Requests at or past the end are pulled back half a frame, so the last frame is shown
        // rather than nothing. Example at 30/1 fps: a frame is 333,333 ticks, so the time becomes
        // the end minus 166,666 ticks. Without a frame rate, 333,333 ticks is assumed.
        if (time >= EndTimeAbs)
        {
            long defaultFrameTicks = fpsNumerator > 0 && fpsDenominator > 0
                ? (10_000_000L * fpsDenominator / fpsNumerator)
                : 333333L;
            TimeSpan shiftedTime = EndTimeAbs - TimeSpan.FromTicks(Math.Max(defaultFrameTicks / 2, 1));
            time = shiftedTime < streamStartTime ? streamStartTime : shiftedTime;
        }

        // The first call always decodes, even if the zero-initialised cache would seem to match.
        if (!isFirstUpdate && currentDuration > TimeSpan.Zero
            && currentTime <= time && time < currentTime + currentDuration)
        {
            TraceLog(() => $"Update(cache-hit): time={FormatTs(time)} curr=[{FormatTs(currentTime)}, +{FormatTs(currentDuration)})");
            return;
        }

        // Seeks when nothing is cached, when moving backwards, or when jumping past the current
        // frame's end by more than keyFrameSpan. Example: with frame [10 s, +33 ms) and a 2 s
        // span, 11 s decodes forward and 13 s seeks.
        bool needSeek = isFirstUpdate
            || currentDuration == TimeSpan.Zero
            || time < currentTime
            || currentTime + currentDuration + keyFrameSpan < time;

        isFirstUpdate = false;

        TraceLog(() => $"Update(miss): time={FormatTs(time)} curr=[{FormatTs(currentTime)}, +{FormatTs(currentDuration)}) " +
                       $"needSeek={needSeek} keyFrameSpan={FormatTs(keyFrameSpan)}");

        try
        {
            if (!loggedFirstDecodeIter)
            {
                loggedFirstDecodeIter = true;
                Log.Default.Write($"FFmpegVideoFileSource: first DecodeUntil time={FormatTs(time)} hwPixFmt={hwPixFmt}");
            }
            if (needSeek)
            {
                if (!loggedFirstSeek)
                {
                    loggedFirstSeek = true;
                    Log.Default.Write($"FFmpegVideoFileSource: first SeekTo time={FormatTs(time)}");
                }
                SeekAndDecode(time);
            }
            else
            {
                DecodeUntil(time);
            }
        }
        catch (Exception ex)
        {
            Log.Default.Write($"FFmpegVideoFileSource: Update exception: {ex.Message}", ex);
            ClearBitmap();
            currentTime = time;
            currentDuration = TimeSpan.Zero;
        }
    }

    private const bool TraceFrameAcquisition = false;
    private const int TraceLogMaxCount = 200;
    private int traceLogCount;

    /// <summary>
    /// The builder is never invoked here, so callers do not pay for formatting the message.
    /// </summary>
    private void TraceLog(Func<string> messageBuilder)
    {
    }

    /// <summary>
    /// Formats as mm:ss.fff with a leading minus for negative spans. Example: -75.5 s gives
    /// "-01:15.500".
    /// </summary>
    private static string FormatTs(TimeSpan ts)
    {
        string sign = ts.Ticks < 0 ? "-" : "";
        TimeSpan abs = ts.Ticks < 0 ? -ts : ts;
        return $"{sign}{(int)abs.TotalMinutes:00}:{abs.Seconds:00}.{abs.Milliseconds:000}";
    }

    /// <summary>
    /// Retries with a doubling backoff while DecodeUntil finds no usable frame, stopping once a
    /// seek has clamped to the stream start or the backoff would exceed maxSeekBackoff. The backoff
    /// runs 0, then 2, 4, ..., 64 s, and 128 s ends the loop. Indexless formats begin at 2 s.
    /// </summary>
    private void SeekAndDecode(TimeSpan time)
    {
        TimeSpan backoff = isIndexlessSeekFormat
            ? TimeSpan.FromSeconds(2)
            : TimeSpan.Zero;

        bool seekFailed = SeekTo(time, backoff);
        bool foundValid = DecodeUntil(time);

        while (!foundValid && !seekFailed)
        {
            backoff = backoff > TimeSpan.Zero
                ? backoff + backoff
                : TimeSpan.FromSeconds(2);
            if (backoff > maxSeekBackoff)
            {
                break;
            }
            TimeSpan backoffCopy = backoff;
            TraceLog(() => "SeekAndDecode: 要求時刻以前のフレームが得られなかったため再シーク backoff=" + FormatTs(backoffCopy) + " time=" + FormatTs(time));
            seekFailed = SeekTo(time, backoff);
            foundValid = DecodeUntil(time);
        }
    }

    /// <summary>
    /// Aims for the key frame at or before max(start, time - backoff), passing that target as both
    /// the preferred and the latest allowed timestamp. A target at or before the start seeks to
    /// timestamp 0 and returns true. Example: time 5 s and backoff 2 s at 1/90000 give a target of
    /// 270000.
    /// </summary>
    private unsafe bool SeekTo(TimeSpan time, TimeSpan backoff)
    {
        long targetHundredNanos = System.Math.Max(streamStartTime.Ticks, time.Ticks - backoff.Ticks);
        bool seekToStart = targetHundredNanos <= streamStartTime.Ticks;
        long seekTargetTicks = seekToStart
            ? 0
            : AutoGen.av_rescale_q(
                targetHundredNanos,
                new AVRational { num = 1, den = 10_000_000 },
                timeBase);

        AutoGen.avformat_seek_file(fmt, videoStreamIndex, long.MinValue, seekTargetTicks, seekTargetTicks, AVSEEK_FLAG_BACKWARD);
        // Frames still buffered from the old position would otherwise come out after the seek.
        AutoGen.avcodec_flush_buffers(codecCtx);

        // A packet held for resending belongs to the old position, so it is dropped.
        if (pendingResend)
        {
            AutoGen.av_packet_unref(packet);
            pendingResend = false;
        }

        return seekToStart;
    }

    /// <summary>
    /// Shows the given frame as the final one, or clears the picture when there is none. The cache
    /// interval starts at the earlier of the frame time and the request, and always reaches at
    /// least EndTimeAbs and strictly past time. Example: frame 9.9 s with 33 ms duration, end 10 s,
    /// request 9.95 s gives [9.9 s, +0.1 s).
    /// </summary>
    private unsafe void ApplyFallbackOrClear(AVFrame* fb, bool fbValid, long fbTicks, long fbDurTicks, TimeSpan time)
    {
        if (fb != null && fbValid)
        {
            TimeSpan fbDur = TimeSpan.FromTicks(fbDurTicks > 0 ? fbDurTicks : 333333);
            UploadFrameToBitmap(fb, fbDur.Ticks);
            TimeSpan shown = TimeSpan.FromTicks(fbTicks);
            currentTime = shown <= time ? shown : time;
            TimeSpan end = shown + fbDur;
            if (EndTimeAbs > end)
            {
                end = EndTimeAbs;
            }
            if (end <= time)
            {
                end = time + TimeSpan.FromTicks(1);
            }
            currentDuration = end - currentTime;
            if (currentDuration <= TimeSpan.Zero)
            {
                currentDuration = TimeSpan.FromTicks(1);
            }
            isCleared = false;
            TraceLog(() => $"DecodeUntil.fallback: applying last skipped frame as final " +
                           $"frame=[{FormatTs(shown)}, +{FormatTs(fbDur)}) " +
                           $"cache=[{FormatTs(currentTime)}, +{FormatTs(currentDuration)})");
        }
        else
        {
            ClearBitmap();
            currentTime = time;
            currentDuration = TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Frame-level colour tags are combined with the stream defaults before the D3D11 colour space
    /// is chosen for the given frame size.
    /// </summary>
    private unsafe ColorSpaceType ResolveD3D11ColorSpace(AVFrame* frame)
    {
        return FFmpegColorConversion.GetD3D11StreamColorSpace(
            FFmpegColorConversion.CoalesceColorSpace(frame->colorspace, streamColorSpace),
            FFmpegColorConversion.CoalescePrimaries(frame->color_primaries, streamColorPrimaries),
            FFmpegColorConversion.CoalesceColorRange(frame->color_range, streamColorRange),
            width,
            height);
    }

    /// <summary>
    /// Does nothing without an sws context, for RGB sources, for a pixel format that previously
    /// failed, or when the settings match the last successful call. Source and destination share
    /// the same matrix coefficients. The destination range is full (1), brightness is 0, and
    /// contrast and saturation are 1.0 in 16.16 fixed point.
    /// </summary>
    private unsafe void ApplySwsColorspaceDetails(AVFrame* source, AVPixelFormat srcFmt)
    {
        if ((IntPtr)swsCtx == IntPtr.Zero)
        {
            return;
        }

        AVPixFmtDescriptor* desc = AutoGen.av_pix_fmt_desc_get(srcFmt);
        if ((IntPtr)desc == IntPtr.Zero || (desc->flags & ffmpeg.AV_PIX_FMT_FLAG_RGB) != 0)
        {
            return;
        }

        if (srcFmt == unsupportedSwsColorspacePixelFormat)
        {
            return;
        }

        AVColorSpace colorSpace = FFmpegColorConversion.CoalesceColorSpace(source->colorspace, streamColorSpace);
        AVColorRange colorRange = FFmpegColorConversion.CoalesceColorRange(source->color_range, streamColorRange);
        AVColorPrimaries primaries = FFmpegColorConversion.CoalescePrimaries(source->color_primaries, streamColorPrimaries);

        if (appliedSwsColorSpace == colorSpace
            && appliedSwsColorRange == colorRange
            && appliedSwsPrimaries == primaries
            && appliedSwsPixelFormat == srcFmt)
        {
            return;
        }

        int* rawCoeffs = AutoGen.sws_getCoefficients(FFmpegColorConversion.GetSwsColorspace(colorSpace, primaries, width, height));
        if ((IntPtr)rawCoeffs == IntPtr.Zero)
        {
            return;
        }

        // The binding takes fixed four-element arrays by reference, so the coefficients are copied
        // out of the pointer returned by sws_getCoefficients.
        int_array4 srcCoeffs = default;
        int_array4 dstCoeffs = default;

        for (uint i = 0; i < 4; i++)
        {
            srcCoeffs[i] = rawCoeffs[i];
            dstCoeffs[i] = rawCoeffs[i];
        }

        int srcRange = FFmpegColorConversion.GetSwsSrcRange(colorRange, srcFmt);

        int ret = AutoGen.sws_setColorspaceDetails(
            swsCtx,
            ref srcCoeffs,
            srcRange,
            ref dstCoeffs,
            1,
            0,
            1 << 16,
            1 << 16);
        // The failing format is remembered, so later frames of that format skip the call. The
        // applied settings stay unchanged.
        if (ret < 0)
        {
            unsupportedSwsColorspacePixelFormat = srcFmt;
            if (!loggedSwsColorspaceDetailsFailure)
            {
                loggedSwsColorspaceDetailsFailure = true;
                Log.Default.Write($"FFmpegVideoFileSource: sws_setColorspaceDetails failed ret={ret} srcFmt={srcFmt} " +
                                  $"colorspace={colorSpace} color_range={colorRange} srcRange={srcRange}");
            }
            return;
        }

        appliedSwsColorSpace = colorSpace;
        appliedSwsColorRange = colorRange;
        appliedSwsPrimaries = primaries;
        appliedSwsPixelFormat = srcFmt;

        if (!loggedSwsColorspaceDetails)
        {
            loggedSwsColorspaceDetails = true;
            Log.Default.Write($"FFmpegVideoFileSource: sws_setColorspaceDetails srcFmt={srcFmt} " +
                              $"colorspace={colorSpace} color_range={colorRange} srcRange={srcRange}");
        }
    }

    /// <summary>
    /// Reconnects the CPU bitmap → Premultiply chain to the transform. This is needed after new
    /// bitmap contents, or after TryProcessFrameOnMf replaced the transform's input with its own
    /// bitmap. BorderMode ends up Hard.
    /// </summary>
    private void RefreshCpuBitmapInput()
    {
        premultiplyEffect.SetInput(0, bitmap, true);

        using (ID2D1Image outputBitmap = premultiplyEffect.Output)
        {
            centeringEffect.SetInput(0, outputBitmap, true);
        }
        centeringEffect.BorderMode = BorderMode.Soft;
        centeringEffect.BorderMode = BorderMode.Hard;
    }

    /// <summary>
    /// Fills the bitmap with zero bytes, which is transparent black in premultiplied BGRA. Skipped
    /// when already cleared or when no bitmap exists yet. Example: 1920x1080 needs stride 7680 and
    /// 8,294,400 bytes.
    /// </summary>
    private unsafe void ClearBitmap()
    {
        if (isCleared || (CppObject)bitmap == null)
        {
            return;
        }

        int stride = width * 4;
        int requiredSize = stride * height;
        if (bgraBuffer.Length < requiredSize)
        {
            bgraBuffer = new byte[requiredSize];
        }
        else
        {
            System.Array.Clear(bgraBuffer, 0, requiredSize);
        }

        fixed (byte* src = bgraBuffer)
        {
            bitmap.CopyFromMemory((IntPtr)src, stride);
        }

        RefreshCpuBitmapInput();
        isCleared = true;
    }

    /// <summary>
    /// Converts time to a frame index using the stream's frame rate fields, which stay zero when no
    /// rate was found.
    /// </summary>
    public int GetFrameIndex(TimeSpan time)
    {
        return FrameTime.TimeToFrame(time, fpsNumerator, fpsDenominator);
    }

    /// <summary>
    /// Turns an FFmpeg error code into text through a 1 KB stack buffer. If the call throws, it
    /// falls back to the code in hex.
    /// </summary>
    private static unsafe string AvErrorText(int err)
    {
        try
        {
            const int AV_ERROR_MAX_STRING_SIZE = 1024;
            byte* buf = stackalloc byte[AV_ERROR_MAX_STRING_SIZE];
            ffmpeg.av_strerror(err, buf, (ulong)AV_ERROR_MAX_STRING_SIZE);
            return Marshal.PtrToStringAnsi((IntPtr)buf) ?? "";
        }
        catch
        {
            return $"0x{err:X8}";
        }
    }

    /// <summary>
    /// For D3D11 hardware frames, data[0] holds the texture array and data[1] the slice index. On
    /// any failure it returns false before touching the transform input, so the caller can fall
    /// back to another path.
    /// </summary>
    private unsafe bool TryProcessFrameOnMf(AVFrame* src, long sampleDurationTicks)
    {
        if (mfProcessor == null)
        {
            return false;
        }

        IntPtr textureArray = (IntPtr)src->data[0];
        uint subresourceIndex = (uint)(ulong)src->data[1];
        if (textureArray == IntPtr.Zero)
        {
            return false;
        }

        if (!mfProcessor.ProcessFrame(textureArray, subresourceIndex, sampleDurationTicks))
        {
            return false;
        }

        ID2D1Bitmap1? outputBitmap = mfProcessor.OutputBitmap;
        if ((CppObject)outputBitmap == null)
        {
            return false;
        }

        centeringEffect.SetInput(0, outputBitmap, true);
        return true;
    }
    #region 破棄
    /// <summary>
    /// Releases users before what they depend on: processors and filters, then scaling state,
    /// frames and packet, the codec context before the hardware device context, then the input, and
    /// the decode devices last. Each pointer is nulled, so a second call is harmless.
    /// </summary>
    private unsafe void Cleanup()
    {
        mfProcessor?.Dispose();
        mfProcessor = null;

        gpuProcessor?.Dispose();
        gpuProcessor = null;

        hdrFilter?.Dispose();
        hdrFilter = null;
        deinterlaceFilter?.Dispose();
        deinterlaceFilter = null;

        if ((IntPtr)swsCtx != IntPtr.Zero)
        {
            AutoGen.sws_freeContext(swsCtx);
             swsCtx = null;
        }

        if ((IntPtr)swsDstFrame != IntPtr.Zero)
        {
            AVFrame* p = swsDstFrame;
            AutoGen.av_frame_free(&p);
            swsDstFrame = null;
        }

        if ((IntPtr)packet != IntPtr.Zero)
        {
            AVPacket* p = packet;
            AutoGen.av_packet_free(&p);
            packet = null;
        }

        if ((IntPtr)frame != IntPtr.Zero)
        {
            AVFrame* p = frame;
            AutoGen.av_frame_free(&p);
            frame = null;
        }

        if ((IntPtr)swFrame != IntPtr.Zero)
        {
            AVFrame* p = swFrame;
            AutoGen.av_frame_free(&p);
            swFrame = null;
        }

        if ((IntPtr)codecCtx != IntPtr.Zero)
        {
            AVCodecContext* p = codecCtx;
            AutoGen.avcodec_free_context(&p);
            codecCtx = null;
        }

        if ((IntPtr)hwDeviceCtx != IntPtr.Zero)
        {
            AVBufferRef* p = hwDeviceCtx;
            AutoGen.av_buffer_unref(&p);
            hwDeviceCtx = null;
        }

        if ((IntPtr)fmt != IntPtr.Zero)
        {
            AVFormatContext* p = fmt;
            AutoGen.avformat_close_input(&p);
            fmt = null;
        }

        getFormatDelegate = null;

        bridge?.Dispose();
        bridge = null;

        (decodeContext as IDisposable)?.Dispose();
        decodeContext = null;

        decodeDevices?.Dispose();
        decodeDevices = null;
    }

    /// <summary>
    /// Effect inputs are detached before the collected bitmap and effects are disposed. Native
    /// cleanup runs even when not disposing. disposedValue makes repeated calls no-ops.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                centeringEffect?.SetInput(0, null, true);
                premultiplyEffect?.SetInput(0, null, true);
                disposer.Dispose();
            }

            Cleanup();

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        System.GC.SuppressFinalize(this);
    }
    #endregion

    #region ハード デコード
    /// <summary>
    /// Hardware device types in the order they are preferred.
    /// </summary>
    private static readonly AVHWDeviceType[] HwPriority =
    [
        AV_HWDEVICE_TYPE_D3D11VA,
        AV_HWDEVICE_TYPE_DXVA2,
        AV_HWDEVICE_TYPE_CUDA,
        AV_HWDEVICE_TYPE_QSV,
    ];

    /// <summary>
    /// Shared across all instances and threads, and used as a set, so the value byte is ignored. An
    /// entry makes SetupVideoStream go straight to the default decoder for that codec, size and
    /// pixel format.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<
        (AVCodecID Id, int Width, int Height, int Format),
        byte> hardwareOnlyDecoderUnavailable = new();

    /// <summary>
    /// Largest backoff SeekAndDecode tries before giving up on finding a frame at or before the
    /// requested time.
    /// </summary>
    private static readonly TimeSpan maxSeekBackoff = TimeSpan.FromSeconds(64);

    /// <summary>
    /// Scaler thread count. It follows the processor count but stays between 1 and 8, so 16 cores
    /// give 8.
    /// </summary>
    private static readonly int SwsThreads = Math.Clamp(Environment.ProcessorCount, 1, 8);

    /// <summary>
    /// Outcome of trying a hardware-capable decoder. Only HardwareUnavailable is recorded in the
    /// shared cache.
    /// </summary>
    private enum HardwareProbeResult
    {
        Negotiated,
        HardwareUnavailable,
        Inconclusive,
    }
    #endregion
}
