/*
 * Opens a video file and decodes it with FFmpeg on a graphics device of its own, then puts the
 * frame for a requested time on the render side's bitmap. Hardware decoding works through several
 * methods together. FindHardwareCapableDecoder and TrySetupHardwareAcceleration pick a decoder and
 * device. GetHardwareFormat records which pixel format the decoder chose, and
 * ProbeHardwareDecoding reads those flags to judge the outcome. CloseCodec resets all of this so
 * the codec can be opened again. DecodeUntil runs the send/receive loop. Its pendingResend flag
 * and the current time fields stay across calls. UploadFrameToBitmap sends each frame either to a
 * GPU processor or to swscale.
 */
using System;
using System.Runtime.InteropServices;
using FFmpeg.AutoGen;
using SharpGen.Runtime;
using Vortice.Direct2D1;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg.Utilities;
using AutoGen = FFmpeg.AutoGen.ffmpeg;
using static FFmpeg.AutoGen.AVHWDeviceType;
using static FFmpeg.AutoGen.AVPixelFormat;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// The decoder core of the video source: opening, hardware decoder choice, the decode loop and the
/// upload of a decoded frame to the Direct2D bitmap.
/// </summary>
public partial class FFmpegVideoFileSource
{
    /// <summary>Packets read while probing hardware decoding before the probe gives up as inconclusive.</summary>
    private const int HardwareProbeMaxPackets = 64;

    /// <summary>
    /// Every early return leaves IsReadable false, so the finally block runs Cleanup. Exceptions
    /// are logged and not rethrown, so a failed open yields an unreadable source rather than an
    /// exception.
    /// </summary>
    public FFmpegVideoFileSource(IGraphicsDevicesAndContext devices, string filePath)
    {
        this.devices = devices;

        try
        {
            Log.Default.Write($"FFmpegVideoFileSource: ctor begin path=\"{filePath}\"");

            // The native FFmpeg libraries are initialized from their directory before any other
            // AutoGen call in this constructor.
            FFmpegModule.EnsureInitialized(FFmpegResourceLocator.GetFFmpegDllDirectory());

            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                Log.Default.Write("FFmpegVideoFileSource: ctor abort (filePath is empty or file does not exist)");
                return;
            }

            // Decoding runs on a context and cache of its own; decoded textures reach the render
            // context through the bridge.
            decodeDevices = new GraphicsDevices();
            decodeContext = decodeDevices.CreateContext();
            // The bridge takes the decode context as its source and the caller's devices as its
            // destination.
            bridge = new CrossDeviceFrameBridge(decodeContext, devices);

            if (!OpenInput(filePath))
            {
                Log.Default.Write("FFmpegVideoFileSource: OpenInput failed");
                return;
            }

            if (!SetupVideoStream())
            {
                Log.Default.Write("FFmpegVideoFileSource: SetupVideoStream failed");
                return;
            }

            unsafe
            {
                frame = AutoGen.av_frame_alloc();
                swFrame = AutoGen.av_frame_alloc();
                packet = AutoGen.av_packet_alloc();
                // If any of the three allocations fails, the return leaves IsReadable false, and
                // the finally block calls Cleanup.
                if ((IntPtr)frame == IntPtr.Zero || (IntPtr)swFrame == IntPtr.Zero || (IntPtr)packet == IntPtr.Zero)
                {
                    return;
                }
            }

            // Four bytes per output pixel. For example, 1920×1080 gives 1920 × 4 × 1080 =
            // 8,294,400 bytes. ScaleToBitmap enlarges the buffer if a later frame needs more.
            bgraBuffer = new byte[width * 4 * height];
            CreateOutputResources();

            isFirstUpdate = true;
            IsReadable = true;
            Log.Default.Write($"FFmpegVideoFileSource: ctor done Duration={FormatTs(Duration)}");
        }
        catch (Exception ex)
        {
            Log.Default.Write("FFmpegVideoFileSource: ctor exception: " + ex.Message, ex);
        }
        finally
        {
            if (!IsReadable)
            {
                Cleanup();
            }
        }
    }

    private static unsafe AVCodecHWConfig* FindHardwareConfig(AVCodec* codec, AVHWDeviceType type)
    {
        // Configs are indexed from 0 until avcodec_get_hw_config returns null. A config counts
        // only if it supports the hw_device_ctx method and its device type matches.
        for (int i = 0; ; i++)
        {
            AVCodecHWConfig* config = AutoGen.avcodec_get_hw_config(codec, i);
            if (config == null)
            {
                return null;
            }
            if ((config->methods & AV_CODEC_HW_CONFIG_METHOD_HW_DEVICE_CTX) != 0 && config->device_type == type)
            {
                return config;
            }
        }
    }

    private static unsafe bool HasHardwareConfig(AVCodec* codec)
    {
        // True as soon as any type in HwPriority has a matching device-context config.
        foreach (AVHWDeviceType type in HwPriority)
        {
            if (FindHardwareConfig(codec, type) != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Null when the default decoder can use a hardware device itself; otherwise another decoder
    /// of the same codec that can (for example libdav1d → av1), or null when there is none.
    /// </summary>
    private static unsafe AVCodec* FindHardwareCapableDecoder(AVCodec* codec)
    {
        if (HasHardwareConfig(codec))
        {
            return null;
        }

        void* opaque = null;
        AVCodec* candidate;
        // av_codec_iterate walks every registered codec. A candidate must be a different codec
        // with the same codec id that is also a decoder, and the first one with a hardware config
        // is returned.
        while ((candidate = AutoGen.av_codec_iterate(&opaque)) != null)
        {
            if (candidate == codec || candidate->id != codec->id || AutoGen.av_codec_is_decoder(candidate) == 0)
            {
                continue;
            }
            if (HasHardwareConfig(candidate))
            {
                return candidate;
            }
        }
        return null;
    }

    /// <summary>
    /// Attaches the first hardware device of <see cref="HwPriority"/> that the codec supports and
    /// that can be created. D3D11VA shares the decode device, so its frames can go to the GPU
    /// processors. Without any, the codec opens for software decoding.
    /// </summary>
    private unsafe void TrySetupHardwareAcceleration(AVCodec* codec)
    {
        // The order of HwPriority is the order of preference. A type is skipped when the codec has
        // no config for it or its device cannot be created, and the next type is tried.
        foreach (AVHWDeviceType type in HwPriority)
        {
            AVCodecHWConfig* config = FindHardwareConfig(codec, type);
            if (config == null)
            {
                continue;
            }

            AVBufferRef* dev = null;
            // D3D11VA with a decode context goes through TryCreateSharedD3D11DeviceContext. Every
            // other case lets FFmpeg create a default device of that type.
            int ret = type == AV_HWDEVICE_TYPE_D3D11VA && decodeContext != null
                ? TryCreateSharedD3D11DeviceContext(&dev)
                : AutoGen.av_hwdevice_ctx_create(&dev, type, null, null, 0);
            if (ret < 0 || dev == null)
            {
                Log.Default.Write($"FFmpegVideoFileSource: HW デバイス {type} を作成できません ({AvErrorText(ret)})");
                continue;
            }

            // hwDeviceCtx keeps the created reference, and the codec context gets its own
            // reference from av_buffer_ref. CloseCodec frees the codec context and separately
            // unrefs hwDeviceCtx.
            hwDeviceCtx = dev;
            codecCtx->hw_device_ctx = AutoGen.av_buffer_ref(dev);
            hwPixFmt = config->pix_fmt;
            // The delegate is kept in a field so the garbage collector does not collect it while
            // native code still holds it as the get_format callback.
            getFormatDelegate = GetHardwareFormat;
            codecCtx->get_format = getFormatDelegate;
            Log.Default.Write($"FFmpegVideoFileSource: HW デバイス {type} を使用 hwPixFmt={hwPixFmt}");
            return;
        }
    }

    /// <summary>The decoder's get_format callback: the hardware format when offered, else the first format.</summary>
    private unsafe AVPixelFormat GetHardwareFormat(AVCodecContext* ctx, AVPixelFormat* formats)
    {
        // FFmpeg's list of offered formats ends with AV_PIX_FMT_NONE.
        for (AVPixelFormat* p = formats; *p != AV_PIX_FMT_NONE; p++)
        {
            if (*p == hwPixFmt)
            {
                // This flag and hwFormatRejected are what ProbeHardwareDecoding's loop waits for.
                // Negotiation is logged once per codec open.
                hwFormatNegotiated = true;
                if (!loggedHwFormatNegotiation)
                {
                    loggedHwFormatNegotiation = true;
                    Log.Default.Write($"FFmpegVideoFileSource: get_format で HW フォーマット {hwPixFmt} を選択");
                }
                return *p;
            }
        }

        hwFormatRejected = true;
        if (!loggedHwFormatNegotiation)
        {
            loggedHwFormatNegotiation = true;
            Log.Default.Write($"FFmpegVideoFileSource: get_format に HW フォーマット {hwPixFmt} がなく {*formats} を選択");
        }
        // When the hardware format is not offered, the decoder's first choice is taken, which
        // decodes in software, and hwFormatRejected ends the probe.
        return *formats;
    }

    /// <summary>
    /// Feeds the first packets of the video stream until the decoder has chosen its output format,
    /// then rewinds the demuxer and flushes the decoder.
    /// </summary>
    private unsafe HardwareProbeResult ProbeHardwareDecoding()
    {
        if (hwPixFmt == AV_PIX_FMT_NONE || (IntPtr)hwDeviceCtx == IntPtr.Zero)
        {
            // Without a hardware format and device there is nothing to probe, so no packets are
            // read.
            return HardwareProbeResult.HardwareUnavailable;
        }

        AVPacket* probePacket = AutoGen.av_packet_alloc();
        AVFrame* probeFrame = AutoGen.av_frame_alloc();
        try
        {
            int read = 0;
            // Only video packets count toward the 64-packet limit. Packets of other streams are
            // read and dropped without counting.
            while (!hwFormatNegotiated && !hwFormatRejected && read < HardwareProbeMaxPackets)
            {
                if (AutoGen.av_read_frame(fmt, probePacket) < 0)
                {
                    break;
                }
                try
                {
                    if (probePacket->stream_index != videoStreamIndex)
                    {
                        // continue still runs the inner finally block, so skipped packets are
                        // unreferenced too.
                        continue;
                    }
                    read++;
                    if (AutoGen.avcodec_send_packet(codecCtx, probePacket) < 0)
                    {
                        break;
                    }
                    while (AutoGen.avcodec_receive_frame(codecCtx, probeFrame) >= 0)
                    {
                        // Any decoded frame whose format differs from hwPixFmt marks hardware
                        // decoding as rejected, even when get_format chose the hardware format.
                        if (probeFrame->format != (int)hwPixFmt)
                        {
                            hwFormatRejected = true;
                        }
                        AutoGen.av_frame_unref(probeFrame);
                    }
                }
                finally
                {
                    AutoGen.av_packet_unref(probePacket);
                }
            }
        }
        finally
        {
            AutoGen.av_packet_free(&probePacket);
            AutoGen.av_frame_free(&probeFrame);
            // However the loop ends, the demuxer is sought backward to timestamp 0 and the decoder
            // is flushed. Later decoding therefore starts from the beginning with no probe frames
            // left in the decoder.
            AutoGen.avformat_seek_file(fmt, videoStreamIndex, long.MinValue, 0, 0, AVSEEK_FLAG_BACKWARD);
            AutoGen.avcodec_flush_buffers(codecCtx);
        }

        if (hwFormatRejected)
        {
            return HardwareProbeResult.HardwareUnavailable;
        }
        // Rejection takes precedence over negotiation. Running out of packets or hitting a read or
        // send failure without either flag gives Inconclusive.
        return hwFormatNegotiated ? HardwareProbeResult.Negotiated : HardwareProbeResult.Inconclusive;
    }

    /// <summary>Frees the codec context and its hardware device, so OpenCodec can start over.</summary>
    private unsafe void CloseCodec()
    {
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
        // These fields are reset so the next open negotiates its format afresh and logs it once
        // again.
        hwPixFmt = AV_PIX_FMT_NONE;
        getFormatDelegate = null;
        hwFormatNegotiated = false;
        hwFormatRejected = false;
        loggedHwFormatNegotiation = false;
    }

    /// <summary>
    /// Rescales a value in the stream time base to 100 ns ticks. For example, a pts of 90000 in a
    /// time base of 1/90000 gives 10,000,000 ticks, which is one second.
    /// </summary>
    private long FrameTicks(long pts)
        => AutoGen.av_rescale_q(pts, timeBase, new AVRational { num = 1, den = 10_000_000 });

    /// <summary>
    /// One frame's length in ticks from the stream frame rate. For example, 30000/1001 gives
    /// 10,000,000 × 1001 / 30000 = 333,666. If the rate is unknown, 333,333 ticks is used.
    /// </summary>
    private long DefaultFrameDurationTicks => fpsNumerator > 0 && fpsDenominator > 0
        ? 10_000_000L * fpsDenominator / fpsNumerator
        : 333333L;

    /// <summary>
    /// Decodes forward until the frame that covers <paramref name="time"/> (absolute stream time)
    /// and shows it. Returns false when the first frame decoded is already past the time, so the
    /// caller can seek earlier; at the end of the stream the last frame before the time is shown.
    /// </summary>
    private unsafe bool DecodeUntil(TimeSpan time)
    {
        long target = time.Ticks;
        // Holds the latest decoded frame that starts before the target. It is freed in the finally
        // block on every exit.
        AVFrame* fallback = AutoGen.av_frame_alloc();
        bool fallbackValid = false;
        long fallbackTicks = 0;
        long fallbackDurTicks = 0;
        bool draining = false;
        try
        {
            while (true)
            {
                // Frames the decoder already holds, including those left from the previous call,
                // are taken before any new packet is read.
                int ret = AutoGen.avcodec_receive_frame(codecCtx, frame);
                if (ret >= 0)
                {
                    long pts = frame->best_effort_timestamp != ffmpeg.AV_NOPTS_VALUE ? frame->best_effort_timestamp : frame->pts;
                    // A frame without a timestamp is placed right after the held frame, or at the
                    // target itself if no frame is held yet.
                    long frameTicks = pts != ffmpeg.AV_NOPTS_VALUE ? FrameTicks(pts) : (fallbackValid ? fallbackTicks + fallbackDurTicks : target);
                    long durTicks = frame->duration > 0 ? FrameTicks(frame->duration) : DefaultFrameDurationTicks;
                    TraceLog(() => $"DecodeUntil: frame=[{FormatTs(TimeSpan.FromTicks(frameTicks))}, +{FormatTs(TimeSpan.FromTicks(durTicks))}) target={FormatTs(time)}");

                    // The interval is half-open. For example, a frame at 1,000,000 lasting 333,333
                    // covers a target of 1,200,000 but not 1,333,333.
                    if (frameTicks <= target && target < frameTicks + durTicks)
                    {
                        UploadFrameToBitmap(frame, durTicks);
                        SetCurrent(frameTicks, durTicks);
                        AutoGen.av_frame_unref(frame);
                        return true;
                    }

                    if (frameTicks > target)
                    {
                        if (fallbackValid)
                        {
                            // The frame before this one is the one on screen at the target; it
                            // lasts until this one starts.
                            UploadFrameToBitmap(fallback, fallbackDurTicks);
                            // The held frame's displayed duration is the gap until this frame
                            // starts, and at least 1 tick.
                            SetCurrent(fallbackTicks, Math.Max(frameTicks - fallbackTicks, 1));
                            AutoGen.av_frame_unref(frame);
                            return true;
                        }

                        // Nothing at or before the target since the seek: this frame is shown for
                        // now, and the caller may seek earlier.
                        UploadFrameToBitmap(frame, durTicks);
                        // The current time is set to the target rather than the frame start, with
                        // the remaining length. For example, a frame at 2,000,000 lasting 333,333
                        // and a target of 1,900,000 give a duration of 433,333.
                        currentTime = time;
                        currentDuration = TimeSpan.FromTicks(Math.Max(frameTicks + durTicks - target, 1));
                        isCleared = false;
                        AutoGen.av_frame_unref(frame);
                        return false;
                    }

                    // Before the target: kept in case the next frame is already past it.
                    AutoGen.av_frame_unref(fallback);
                    // av_frame_move_ref moves the frame's data into fallback and leaves frame
                    // empty for the next receive.
                    AutoGen.av_frame_move_ref(fallback, frame);
                    fallbackValid = true;
                    fallbackTicks = frameTicks;
                    fallbackDurTicks = durTicks;
                    continue;
                }

                if (ret == AutoGen.AVERROR_EOF)
                {
                    // At end of stream the held frame is shown if there is one, and the result
                    // says whether a frame was shown.
                    ApplyFallbackOrClear(fallback, fallbackValid, fallbackTicks, fallbackDurTicks, time);
                    return fallbackValid;
                }
                // Any error other than EAGAIN is logged and then handled like the end of the
                // stream.
                if (ret != AutoGen.AVERROR(AutoGen.EAGAIN))
                {
                    Log.Default.Write($"FFmpegVideoFileSource: avcodec_receive_frame failed: {ret} ({AvErrorText(ret)})");
                    ApplyFallbackOrClear(fallback, fallbackValid, fallbackTicks, fallbackDurTicks, time);
                    return fallbackValid;
                }
                // EAGAIN after the end-of-stream flush was sent means the decoder has no more
                // frames to give.
                if (draining)
                {
                    ApplyFallbackOrClear(fallback, fallbackValid, fallbackTicks, fallbackDurTicks, time);
                    return fallbackValid;
                }

                // The decoder wants input: the held packet first, else the next video packet.
                if (!pendingResend)
                {
                    // Any negative result, whether end of file or a read error, starts draining.
                    int readRet = AutoGen.av_read_frame(fmt, packet);
                    if (readRet < 0)
                    {
                        // End of file: the decoder is drained of the frames it still holds.
                        AutoGen.avcodec_send_packet(codecCtx, null);
                        draining = true;
                        continue;
                    }
                    if (packet->stream_index != videoStreamIndex)
                    {
                        AutoGen.av_packet_unref(packet);
                        continue;
                    }
                }

                // EAGAIN means the decoder is full. The packet is kept and resent on a later pass,
                // after frames have been received. pendingResend is a field, so a packet still
                // held when this method returns is resent at the start of the next call.
                int sendRet = AutoGen.avcodec_send_packet(codecCtx, packet);
                if (sendRet == AutoGen.AVERROR(AutoGen.EAGAIN))
                {
                    pendingResend = true;
                    continue;
                }
                pendingResend = false;
                AutoGen.av_packet_unref(packet);
                // A send error is logged but does not end the loop. The next receive decides what
                // happens.
                if (sendRet < 0 && sendRet != AutoGen.AVERROR_EOF)
                {
                    Log.Default.Write($"FFmpegVideoFileSource: avcodec_send_packet failed: {sendRet} ({AvErrorText(sendRet)})");
                }
            }
        }
        finally
        {
            AutoGen.av_frame_free(&fallback);
        }
    }

    private void SetCurrent(long frameTicks, long durTicks)
    {
        currentTime = TimeSpan.FromTicks(frameTicks);
        // The duration is kept to at least 1 tick, even for a zero or negative input.
        currentDuration = TimeSpan.FromTicks(Math.Max(durTicks, 1));
        isCleared = false;
    }

    /// <summary>
    /// Puts a decoded frame on screen: hardware frames through the GPU processors when they work
    /// (Media Foundation for HDR, the D3D11 video processor otherwise), everything else, and
    /// hardware frames they refuse, through swscale into the BGRA bitmap.
    /// </summary>
    private unsafe void UploadFrameToBitmap(AVFrame* src, long sampleDurationTicks)
    {
        if (!loggedFirstUpload)
        {
            loggedFirstUpload = true;
            Log.Default.Write($"FFmpegVideoFileSource: first UploadFrameToBitmap format={(AVPixelFormat)src->format} size={src->width}x{src->height}");
        }

        // A frame in the hardware format tries the GPU path first, and only when that format is
        // D3D11. Otherwise, or if the GPU path declines, it is downloaded to swFrame.
        if (hwPixFmt != AV_PIX_FMT_NONE && src->format == (int)hwPixFmt)
        {
            if (hwPixFmt == AV_PIX_FMT_D3D11 && TryProcessFrameOnGpu(src, sampleDurationTicks))
            {
                return;
            }

            AutoGen.av_frame_unref(swFrame);
            int ret = AutoGen.av_hwframe_transfer_data(swFrame, src, 0);
            if (ret < 0)
            {
                Log.Default.Write($"FFmpegVideoFileSource: av_hwframe_transfer_data failed: {ret} ({AvErrorText(ret)})");
                // After a failed download the bitmap keeps the previous frame's content.
                return;
            }
            // Copying the properties carries timestamps and colour metadata over to the software
            // frame, which ApplySwsColorspaceDetails then reads.
            AutoGen.av_frame_copy_props(swFrame, src);
            src = swFrame;
        }

        ScaleToBitmap(src);
    }

    private unsafe bool TryProcessFrameOnGpu(AVFrame* src, long sampleDurationTicks)
    {
        if (decodeContext == null || bridge == null)
        {
            return false;
        }

        // HDR input goes only to the Media Foundation processor. It is created at most once, so if
        // creation fails, every later HDR frame takes the swscale path.
        if (isHdrInput)
        {
            if (!mfPathTried)
            {
                mfPathTried = true;
                try
                {
                    AVPixelFormat swPixFmt = codecCtx->sw_pix_fmt;
                    AVPixFmtDescriptor* desc = AutoGen.av_pix_fmt_desc_get(swPixFmt);
                    // The bit depth is that of the first component of the software pixel format,
                    // or 8 when the format has no descriptor.
                    int bitDepth = desc != null ? desc->comp[0].depth : 8;
                    mfProcessor = new FFmpegMfVideoProcessor(decodeContext, bridge, width, height, swPixFmt, isHdrInput, isHlg,
                        FFmpegColorConversion.GetMfNominalRange(streamColorRange),
                        FFmpegColorConversion.GetMfYuvMatrix(streamColorSpace, streamColorPrimaries, width, height, bitDepth, isHdrInput));
                    mfPathReady = true;
                }
                catch (Exception ex)
                {
                    Log.Default.Write("FFmpegVideoFileSource: FFmpegMfVideoProcessor を作成できません: " + ex.Message, ex);
                    mfProcessor?.Dispose();
                    mfProcessor = null;
                }
            }
            return mfPathReady && TryProcessFrameOnMf(src, sampleDurationTicks);
        }

        // The colour space is resolved for every frame. The processor is created with the first
        // frame's colour space and updated below whenever a frame brings a different one.
        ColorSpaceType colorSpace = ResolveD3D11ColorSpace(src);
        if (!gpuPathTried)
        {
            gpuPathTried = true;
            try
            {
                // gpuPathTried is already set, so a failed creation is not retried for later
                // frames.
                gpuProcessor = new FFmpegD3D11VideoProcessor(decodeContext, bridge, src->width, src->height, width, height, colorSpace);
            }
            catch (Exception ex)
            {
                Log.Default.Write("FFmpegVideoFileSource: FFmpegD3D11VideoProcessor を作成できません: " + ex.Message, ex);
                gpuProcessor = null;
            }
        }
        if (gpuProcessor == null)
        {
            return false;
        }

        if (gpuProcessor.InputColorSpace != colorSpace)
        {
            gpuProcessor.UpdateInputColorSpace(colorSpace);
        }
        // data[0] is the texture array and data[1] the slice index, as in TryProcessFrameOnMf.
        if (!gpuProcessor.ProcessFrame((nint)src->data[0], (uint)(ulong)src->data[1]))
        {
            // If the processor refuses a frame, only that frame falls back to the swscale path.
            return false;
        }
        ID2D1Bitmap1? outputBitmap = gpuProcessor.OutputBitmap;
        if ((CppObject)outputBitmap == null)
        {
            return false;
        }
        // The processor's bitmap becomes input 0 of the centering effect. The swscale path feeds
        // the effect through RefreshCpuBitmapInput instead.
        centeringEffect.SetInput(0, outputBitmap, true);
        isCleared = false;
        return true;
    }

    /// <summary>Converts a software frame to BGRA with swscale and copies it into the bitmap.</summary>
    private unsafe void ScaleToBitmap(AVFrame* src)
    {
        AVPixelFormat srcFmt = (AVPixelFormat)src->format;
        // The context is rebuilt only when the source pixel format changes. It scales from the
        // frame size to the output width and height.
        if ((IntPtr)swsCtx == IntPtr.Zero || swsSrcFmt != srcFmt)
        {
            if ((IntPtr)swsCtx != IntPtr.Zero)
            {
                AutoGen.sws_freeContext(swsCtx);
                swsCtx = null;
            }
            swsCtx = AutoGen.sws_getContext(src->width, src->height, srcFmt, width, height, AV_PIX_FMT_BGRA,
                ffmpeg.SWS_BICUBIC, null, null, null);
            swsSrcFmt = srcFmt;
            // A new context starts from defaults, so the colour details are applied again.
            appliedSwsPixelFormat = AV_PIX_FMT_NONE;
            if ((IntPtr)swsCtx == IntPtr.Zero)
            {
                if (!loggedSwsContextFailure)
                {
                    loggedSwsContextFailure = true;
                    Log.Default.Write($"FFmpegVideoFileSource: sws_getContext failed srcFmt={srcFmt} size={src->width}x{src->height}");
                }
                // Clearing the remembered format makes the next frame try to create the context
                // again.
                swsSrcFmt = AV_PIX_FMT_NONE;
                return;
            }
        }

        ApplySwsColorspaceDetails(src, srcFmt);

        int stride = width * 4;
        int requiredSize = stride * height;
        if (bgraBuffer == null || bgraBuffer.Length < requiredSize)
        {
            bgraBuffer = new byte[requiredSize];
        }

        fixed (byte* dst = bgraBuffer)
        {
            // Packed BGRA uses plane 0 only, so the other plane pointers and line sizes are left
            // empty.
            byte*[] dstData = [dst, null, null, null];
            int[] dstLinesize = [stride, 0, 0, 0];
            int ret = AutoGen.sws_scale(swsCtx, src->data, src->linesize, 0, src->height, dstData, dstLinesize);
            // sws_scale returns the number of output lines written. Zero or less leaves the bitmap
            // unchanged.
            if (ret <= 0)
            {
                if (!loggedSwsScaleFailure)
                {
                    loggedSwsScaleFailure = true;
                    Log.Default.Write($"FFmpegVideoFileSource: sws_scale failed ret={ret} srcFmt={srcFmt}");
                }
                return;
            }
            if (!loggedFirstSwsScale)
            {
                loggedFirstSwsScale = true;
                Log.Default.Write($"FFmpegVideoFileSource: first sws_scale srcFmt={srcFmt} lines={ret}");
            }

            bitmap.CopyFromMemory((IntPtr)dst, stride);
        }
        if (!loggedFirstBitmapCopy)
        {
            loggedFirstBitmapCopy = true;
            Log.Default.Write("FFmpegVideoFileSource: first CopyFromMemory done");
        }

        // The bitmap just filled is set up again as the effect's input, replacing any output from
        // a GPU processor.
        RefreshCpuBitmapInput();
        isCleared = false;
    }
}
