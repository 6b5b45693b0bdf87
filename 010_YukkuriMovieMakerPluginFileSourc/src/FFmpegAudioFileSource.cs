/*
 * Decodes one audio track of a media file through FFmpeg into interleaved two-channel float
 * samples. The constructor opens the container, sets up the stream and resampler, and allocates a
 * reusable frame and packet. If any step fails, IsReadable stays false and everything opened so
 * far is freed. Read serves samples from convertBuffer and refills it one decoded frame at a time
 * through DecodeNextFrame and ResampleToFloatBuffer, then drains the resampler at end of stream.
 * Seek moves the demuxer about a second before the target, using either the audio or a video
 * stream's index, then decodes forward to the first frame that overlaps the target. Buffer
 * offsets, the held packet and the end flag are shared by Read and Seek.
 */
using FFmpeg.AutoGen;
using System.Runtime.InteropServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg.Utilities;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public unsafe partial class FFmpegAudioFileSource : IAudioFileSource, IDisposable
    {
        /// <summary>
        /// Output rate in samples per second per channel. It is the resampler's target rate, and
        /// Seek uses it to turn a time offset into a sample count.
        /// </summary>
        public int Hz { get; private set; }
        /// <summary>
        /// Length measured from streamStartTime; Seek treats positions past it as end of stream.
        /// </summary>
        public TimeSpan Duration { get; private set; } = TimeSpan.Zero;
        /// <summary>
        /// Becomes true only after every constructor step succeeds; Read and Seek do nothing while
        /// it is false.
        /// </summary>
        public bool IsReadable { get; private set; }

        /// <summary>
        /// Same value as FFmpeg's backward seek flag, which asks for a position at or before the
        /// target.
        /// </summary>
        private const int AVSEEK_FLAG_BACKWARD = 1;
        /// <summary>
        /// Fixed output channel count; buffer lengths here are in floats, so samples per channel
        /// times this value.
        /// </summary>
        private const int Channels = 2;
        private readonly string filePath;
        private readonly int audioTrackIndex;

        /// <summary>
        /// Native FFmpeg objects owned by this instance; Cleanup frees whichever are non-null, so a
        /// partial setup can be released.
        /// </summary>
        private AVFormatContext* fmt;
        private AVCodecContext* codecCtx;
        private SwrContext* swr;
        private AVFrame* frame;
        private AVPacket* packet;

        /// <summary>
        /// Stays -1 until a stream is chosen; packets from any other stream are skipped while
        /// decoding.
        /// </summary>
        private int audioStreamIndex = -1;
        /// <summary>
        /// Time base for audio frame timestamps and audio-stream seeks.
        /// </summary>
        private AVRational timeBase;

        /// <summary>
        /// Interleaved floats from the last resample. The range from convertBufferOffset up to
        /// convertBufferLength has not yet been returned by Read; Seek resets both to zero.
        /// </summary>
        private float[] convertBuffer = Array.Empty<float>();
        private int convertBufferLength = 0;
        private int convertBufferOffset = 0;
        /// <summary>
        /// Sticky: once set, Read returns 0 until a Seek clears it.
        /// </summary>
        private bool endOfStream = false;
        /// <summary>
        /// True while packet holds data the decoder refused with EAGAIN; the next pass resends it
        /// instead of reading a new packet over it.
        /// </summary>
        private bool pendingResend = false;
        /// <summary>
        /// Added to the times Seek receives, so position zero maps to this absolute time.
        /// </summary>
        private TimeSpan streamStartTime = TimeSpan.Zero;
        private TimeSpan EndTimeAbs => streamStartTime + Duration;

        /// <summary>
        /// -1 means no video stream is used as a seek reference.
        /// </summary>
        private int videoStreamIndexForSeek = -1;
        /// <summary>
        /// Past the last video index entry, video-based seeking is still accepted up to this far,
        /// which bounds how far must be decoded forward.
        /// </summary>
        private static readonly TimeSpan MaxForwardDecodeAfterLastVideoIndex = TimeSpan.FromSeconds(30);
        /// <summary>
        /// When set, ShouldSeekByVideoStream picks the video stream without consulting the audio
        /// index.
        /// </summary>
        private bool audioIndexMissing = false;
        private bool cuesLoaded = false;
        /// <summary>
        /// Each of these flags limits its log message to the first occurrence.
        /// </summary>
        private bool loggedVideoSeekFailure = false;
        private bool loggedFirstRead = false;
        private bool loggedFirstSeek = false;

        public FFmpegAudioFileSource(string filePath, int audioTrackIndex)
        {
            this.filePath = filePath;
            this.audioTrackIndex = audioTrackIndex;

            try
            {
                Log.Default.Write($"FFmpegAudioFileSource: ctor begin path=\"{filePath}\" track={audioTrackIndex}");

                // Must run before any ffmpeg call below.
                FFmpegModule.EnsureInitialized(FFmpegResourceLocator.GetFFmpegDllDirectory());
                Log.Default.Write($"FFmpegAudioFileSource: FFmpegModule.EnsureInitialized done");

                // A missing path leaves IsReadable false; the finally block then runs Cleanup,
                // which has nothing to free yet.
                if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                {
                    Log.Default.Write($"FFmpegAudioFileSource: ctor abort (filePath is empty or file does not exist)");
                    return;
                }

                if (!OpenInput(filePath))
                {
                    Log.Default.Write($"FFmpegAudioFileSource: OpenInput failed");
                    return;
                }
                Log.Default.Write($"FFmpegAudioFileSource: OpenInput done");

                if (!SetupAudioStream(audioTrackIndex))
                {
                    Log.Default.Write($"FFmpegAudioFileSource: SetupAudioStream failed");
                    return;
                }
                Log.Default.Write($"FFmpegAudioFileSource: SetupAudioStream done streamIndex={audioStreamIndex} Hz={Hz} Duration={Duration}");

                if (!SetupResampler())
                {
                    Log.Default.Write($"FFmpegAudioFileSource: SetupResampler failed");
                    return;
                }
                Log.Default.Write($"FFmpegAudioFileSource: SetupResampler done");

                // Allocated once and reused for every decode; Read and Seek unreference them
                // between uses instead of reallocating.
                frame = ffmpeg.av_frame_alloc();
                packet = ffmpeg.av_packet_alloc();

                IsReadable = true;
                Log.Default.Write($"FFmpegAudioFileSource: ctor success (IsReadable=true)");
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so callers learn of failure only through
                // IsReadable.
                Log.Default.Write($"FFmpegAudioFileSource: ctor exception: {e.Message}", e);
                IsReadable = false;
            }
            finally
            {
                // Runs on every early return and on exceptions, releasing whatever the setup steps
                // managed to create.
                if (!IsReadable)
                    Cleanup();
            }
        }

        // ------------------------------------------------------------------ //
        // 初期化
        // ------------------------------------------------------------------ //

        private bool OpenInput(string path)
        {
            // avformat_open_input writes through a pointer to a pointer, so fmt is set only on a
            // successful open. If stream info lookup then fails, fmt stays set and Cleanup closes
            // it.
            AVFormatContext* temp = null;
            if (ffmpeg.avformat_open_input(&temp, path, null, null) < 0)
                return false;
            fmt = temp;

            return ffmpeg.avformat_find_stream_info(fmt, null) >= 0;
        }

        private bool IsMatroskaOrWebm()
        {
            // The demuxer name may list several names separated by commas, so "matroska,webm"
            // matches on either part.
            var formatName = Marshal.PtrToStringAnsi((IntPtr)fmt->iformat->name) ?? string.Empty;
            return formatName.Split(',').Any(x => x == "matroska" || x == "webm");
        }

        // ------------------------------------------------------------------ //
        // IAudioFileSource 実装
        // ------------------------------------------------------------------ //

        public int Read(float[] destBuffer, int offset, int count)
        {
            // offset and count are in floats: with two channels, count 2048 asks for 1024 sample
            // frames.
            if (!IsReadable || endOfStream) return 0;
            if (!loggedFirstRead)
            {
                loggedFirstRead = true;
                Log.Default.Write($"FFmpegAudioFileSource: first Read offset={offset} count={count}");
            }

            var remain = count;
            var writtenLength = 0;

            try
            {
                // Returns fewer than count only when decoding ends or throws; the end flag then
                // makes later calls return 0.
                while (writtenLength < remain)
                {
                    if (convertBufferOffset < convertBufferLength)
                    {
                        // 変換済みバッファから未出力分をコピー
                        var numSamples = Math.Min(convertBufferLength - convertBufferOffset, remain - writtenLength);
                        Array.Copy(convertBuffer, convertBufferOffset, destBuffer, offset + writtenLength, numSamples);

                        convertBufferOffset += numSamples;
                        writtenLength += numSamples;
                        continue;
                    }

                    // Reached only when the buffer is exhausted, so refilling it cannot drop
                    // unread samples.
                    if (!DecodeNextFrame())
                    {
                        endOfStream = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the stream, but samples already written still count in the
                // return value.
                endOfStream = true;
            }

            return writtenLength;
        }

        /// <summary>
        /// Returns true once convertBuffer holds new samples, and false when nothing more can be
        /// produced. It asks for a frame first and reads packets only on EAGAIN, so frames already
        /// buffered in the decoder come out before more input is fed.
        /// </summary>
        private bool DecodeNextFrame()
        {
            while (true)
            {
                var receiveResult = ffmpeg.avcodec_receive_frame(codecCtx, frame);

                if (receiveResult == 0)
                {
                    ResampleToFloatBuffer(frame);
                    ffmpeg.av_frame_unref(frame);
                    return true;
                }

                if (receiveResult == ffmpeg.AVERROR_EOF)
                {
                    // The decoder is fully drained, so the samples still held by the resampler are
                    // emitted. Later calls reach this again until the flush yields nothing and
                    // false ends the stream.
                    return FlushResampler();
                }

                if (receiveResult != ffmpeg.AVERROR(ffmpeg.EAGAIN))
                {
                    // 致命的なエラー（throw せず読み取り失敗として扱う）
                    return false;
                }

                if (!pendingResend)
                {
                    ffmpeg.av_packet_unref(packet);
                    var readResult = ffmpeg.av_read_frame(fmt, packet);

                    if (readResult == ffmpeg.AVERROR_EOF || readResult < 0)
                    {
                        // Read errors are treated like end of file: a null packet puts the decoder
                        // into drain mode, after which receive returns the buffered frames and
                        // then AVERROR_EOF.
                        ffmpeg.avcodec_send_packet(codecCtx, null);
                        continue;
                    }

                    // Packets of other streams are dropped; receive then returns EAGAIN again,
                    // which triggers the next read.
                    if (packet->stream_index != audioStreamIndex)
                        continue;
                }

                var sendResult = ffmpeg.avcodec_send_packet(codecCtx, packet);

                // The decoder is full, so the packet is kept and resent after the next receive
                // frees room.
                if (sendResult == ffmpeg.AVERROR(ffmpeg.EAGAIN))
                {
                    pendingResend = true;
                    continue;
                }

                pendingResend = false;

                // Any other send error drops this packet, and decoding goes on with the next one.
                if (sendResult < 0)
                    continue;
            }
        }

        /// <summary>
        /// Converts with no input to emit samples still held in the resampler. swr_get_out_samples
        /// with zero new input estimates how many remain; returns false when none are left.
        /// </summary>
        private bool FlushResampler()
        {
            var outputSamples = ffmpeg.swr_get_out_samples(swr, 0);
            if (outputSamples <= 0) return false;

            EnsureConvertBuffer(outputSamples);
            fixed (float* outputBuffer = convertBuffer)
            {
                var outPlanes = (byte*)outputBuffer;
                var size = ffmpeg.swr_convert(swr, &outPlanes, outputSamples, null, 0);
                if (size <= 0) return false;

                convertBufferOffset = 0;
                // swr_convert counts samples per channel, so 512 samples fill 1024 floats.
                convertBufferLength = size * Channels;
            }
            return true;
        }

        private void ResampleToFloatBuffer(AVFrame* src)
        {
            // Capacity is the resampler delay plus the frame's samples, scaled from the input rate
            // to Hz and rounded up. With no delay, 1024 samples at 44100 Hz into 48000 Hz give
            // ceil(1114.56) = 1115. A zero input rate falls back to Hz.
            var outputSamples = (int)ffmpeg.av_rescale_rnd(
                ffmpeg.swr_get_delay(swr, Hz) + src->nb_samples,
                Hz,
                src->sample_rate > 0 ? src->sample_rate : Hz,
                AVRounding.AV_ROUND_UP);

            if (outputSamples <= 0) outputSamples = src->nb_samples;
            EnsureConvertBuffer(outputSamples);

            fixed (float* outputBuffer = convertBuffer)
            {
                // A single plane pointer, so both channels are written interleaved into
                // convertBuffer.
                var outPlanes = (byte*)outputBuffer;
                var size = ffmpeg.swr_convert(swr, &outPlanes, outputSamples, src->extended_data, src->nb_samples);

                // A conversion error discards this frame's samples; Read then simply decodes the
                // next frame.
                if (size < 0)
                {
                    convertBufferLength = 0;
                    convertBufferOffset = 0;
                    return;
                }

                convertBufferOffset = 0;
                convertBufferLength = size * Channels;
            }
        }

        /// <summary>
        /// Only grows, to at least 8192 floats, and a new array drops the old contents. Every
        /// caller runs it when the old data is either consumed or about to be overwritten.
        /// </summary>
        private void EnsureConvertBuffer(int samplesPerChannel)
        {
            var needed = samplesPerChannel * Channels;
            if (convertBuffer.Length < needed)
                convertBuffer = new float[Math.Max(needed, 8192)];
        }

        public void Seek(TimeSpan time)
        {
            if (!IsReadable) return;
            if (!loggedFirstSeek)
            {
                loggedFirstSeek = true;
                Log.Default.Write($"FFmpegAudioFileSource: first Seek time={time} streamStartTime={streamStartTime}");
            }

            // Discards unread samples so Read cannot return audio from the old position.
            convertBufferOffset = 0;
            convertBufferLength = 0;

            // A packet held for resending belongs to the old position and is released.
            if (pendingResend)
            {
                ffmpeg.av_packet_unref(packet);
                pendingResend = false;
            }

            // time is relative to the stream start: it is made absolute and clamped. Negative
            // input becomes the start, and anything past EndTimeAbs ends the stream without
            // seeking.
            time += streamStartTime;
            if (time < streamStartTime) time = streamStartTime;
            if (EndTimeAbs < time)
            {
                endOfStream = true;
                return;
            }

            endOfStream = false;
            // One tick (100 ns) per unit, matching TimeSpan ticks.
            var tickRational = new AVRational { num = 1, den = 10000000 };
            try
            {
                // Seeks one second early, but never before the start, so decoding has lead-in
                // before the target: 10 s from a start of 0 seeks to 9 s, while 0.5 s seeks to 0.
                var seekReferenceTime = Math.Max(streamStartTime.Ticks, time.Ticks - TimeSpan.FromSeconds(1).Ticks);

                if (ShouldSeekByVideoStream(seekReferenceTime))
                {
                    // --- 動画ストリームの Cue を基準にシーク ---
                    var videoStreamForSeek = fmt->streams[videoStreamIndexForSeek];
                    // With the backward flag and no lower bound, the demuxer may land on any index
                    // point at or before this position in the video time base.
                    var streamSeek = ffmpeg.av_rescale_q(seekReferenceTime, tickRational, videoStreamForSeek->time_base);
                    var seekResult = ffmpeg.avformat_seek_file(fmt, videoStreamIndexForSeek, long.MinValue, streamSeek, streamSeek, AVSEEK_FLAG_BACKWARD);
                    // A failed seek is only logged once; decoding continues from wherever the
                    // demuxer stands.
                    if (seekResult < 0 && !loggedVideoSeekFailure)
                    {
                        loggedVideoSeekFailure = true;
                        Log.Default.Write($"FFmpegAudioFileSource: seek by video stream failed (ret={seekResult})");
                    }
                }
                else
                {
                    // --- 音声ストリームを基準にシーク ---
                    var streamSeek = ffmpeg.av_rescale_q(seekReferenceTime, tickRational, timeBase);
                    ffmpeg.avformat_seek_file(fmt, audioStreamIndex, long.MinValue, streamSeek, streamSeek, AVSEEK_FLAG_BACKWARD);
                }

                // Drops decoder state from before the seek so that stale frames are not returned.
                ffmpeg.avcodec_flush_buffers(codecCtx);
            }
            catch (Exception)
            {
                endOfStream = true;
                return;
            }

            // Becomes true after end of file, once a null packet was sent and only buffered frames
            // remain.
            var drained = false;

            // Each pass feeds at most one audio packet, then takes frames until the decoder asks
            // for more input.
            while (true)
            {
                if (!drained)
                {
                    if (!pendingResend)
                    {
                        ffmpeg.av_packet_unref(packet);
                        var readResult = ffmpeg.av_read_frame(fmt, packet);

                        if (readResult == ffmpeg.AVERROR_EOF || readResult < 0)
                        {
                            drained = true;
                            ffmpeg.avcodec_send_packet(codecCtx, null);
                        }
                        else if (packet->stream_index != audioStreamIndex)
                        {
                            continue;
                        }
                    }

                    if (!drained)
                    {
                        var sendResult = ffmpeg.avcodec_send_packet(codecCtx, packet);

                        if (sendResult == ffmpeg.AVERROR(ffmpeg.EAGAIN))
                        {
                            // Decoder full: the inner loop drains frames, and the next pass
                            // resends this packet.
                            pendingResend = true;
                        }
                        else
                        {
                            pendingResend = false;
                            if (sendResult < 0) continue;
                        }
                    }
                }

                while (true)
                {
                    var receiveResult = ffmpeg.avcodec_receive_frame(codecCtx, frame);

                    if (receiveResult == ffmpeg.AVERROR(ffmpeg.EAGAIN)) break;

                    if (receiveResult == ffmpeg.AVERROR_EOF || receiveResult < 0)
                    {
                        endOfStream = true;
                        return;
                    }

                    try
                    {
                        var framePts = frame->best_effort_timestamp != ffmpeg.AV_NOPTS_VALUE
                            ? frame->best_effort_timestamp
                            : frame->pts;
                        var startTicks = framePts != ffmpeg.AV_NOPTS_VALUE
                            ? ffmpeg.av_rescale_q(framePts, timeBase, tickRational)
                            : 0L;
                        var frameDurTicks = frame->nb_samples > 0 && frame->sample_rate > 0
                            ? (long)frame->nb_samples * TimeSpan.TicksPerSecond / frame->sample_rate
                            : 0L;

                        // Frames ending at or before the target are dropped; a 1024-sample frame
                        // at 48000 Hz lasts about 21.3 ms, so one starting at 9.0 s is skipped for
                        // a 10 s target.
                        if (startTicks + frameDurTicks <= time.Ticks)
                            continue;

                        ResampleToFloatBuffer(frame);

                        // Only the first frame overlapping the target is kept, with its leading
                        // part skipped. Start 9.98 s, target 10 s and Hz 48000 give 200000 ticks,
                        // 960 samples and an offset of 1920 floats. Samples are computed before
                        // multiplying by Channels, so the offset stays on a frame boundary; it is
                        // capped at convertBufferLength.
                        if (startTicks < time.Ticks)
                        {
                            var skipTicks = time.Ticks - startTicks;
                            var skipSampleIndex = (int)Math.Min(skipTicks * Hz / TimeSpan.TicksPerSecond * Channels, convertBufferLength);
                            convertBufferOffset = skipSampleIndex;
                        }
                    }
                    finally
                    {
                        // Runs on every path, including frames skipped through continue.
                        ffmpeg.av_frame_unref(frame);
                    }

                    return;
                }

                if (drained) break;
            }

            // End of file was reached with no frame covering the target.
            endOfStream = true;
        }

        /// <summary>
        /// Returns true when the video index entry at or before the target is later than the audio
        /// one, so seeking by video leaves less audio to decode forward.
        /// </summary>
        private bool ShouldSeekByVideoStream(long targetTicks)
        {
            if (videoStreamIndexForSeek < 0) return false;
            if (audioIndexMissing) return true; // audio Cue が無い時は video のみで seek

            var videoStream = fmt->streams[videoStreamIndexForSeek];
            var audioStream = fmt->streams[audioStreamIndex];

            // --- 音声 Cue を必ず読み、index 希薄末端の誤検出を防ぐ ---
            if (!cuesLoaded)
            {
                cuesLoaded = true;
                // This one-time seek to the first audio index entry happens before the caller's
                // real seek, which then moves the demuxer again.
                var ts = ffmpeg.avformat_index_get_entry(audioStream, 0)->timestamp;
                ffmpeg.avformat_seek_file(fmt, audioStreamIndex, long.MinValue, ts, ts, AVSEEK_FLAG_BACKWARD);
            }

            var videoIndexCount = ffmpeg.avformat_index_get_entries_count(videoStream);
            if (videoIndexCount == 0) return false;

            var rational = new AVRational { num = 1, den = 10000000 };
            var videoTarget = ffmpeg.av_rescale_q(targetTicks, rational, videoStream->time_base);
            var videoStart = ffmpeg.avformat_index_get_entry(videoStream, 0)->timestamp;
            var videoEnd = ffmpeg.avformat_index_get_entry(videoStream, videoIndexCount - 1)->timestamp;
            var videoMaxForward = ffmpeg.av_rescale_q(MaxForwardDecodeAfterLastVideoIndex.Ticks, rational, videoStream->time_base);

            // Targets at or before the first video entry, or more than 30 s past the last one, use
            // the audio stream.
            if (videoTarget <= videoStart || videoTarget > videoEnd + videoMaxForward) return false;

            var videoEntry = ffmpeg.avformat_index_get_entry_from_timestamp(videoStream, videoTarget, AVSEEK_FLAG_BACKWARD);
            var audioTarget = ffmpeg.av_rescale_q(targetTicks, rational, audioStream->time_base);
            var audioEntry = ffmpeg.avformat_index_get_entry_from_timestamp(audioStream, audioTarget, AVSEEK_FLAG_BACKWARD);

            if (videoEntry == null) return false;
            // With no audio entry before the target, the video entry is the only usable reference.
            if (audioEntry == null) return true;

            var videoTime = ffmpeg.av_rescale_q(videoEntry->timestamp, videoStream->time_base, rational);
            var audioTime = ffmpeg.av_rescale_q(audioEntry->timestamp, audioStream->time_base, rational);

            // Both are compared in ticks: for a 60 s target, a video entry at 58 s beats an audio
            // entry at 40 s.
            return videoTime > audioTime;
        }

        private void Cleanup()
        {
            // Each pointer is copied because the free functions take its address; the field is
            // also nulled, so calling Cleanup again does nothing.
            if (swr != null) { var p = swr; ffmpeg.swr_free(&p); swr = null; }
            if (packet != null) { var p = packet; ffmpeg.av_packet_free(&p); packet = null; }
            if (frame != null) { var p = frame; ffmpeg.av_frame_free(&p); frame = null; }
            if (codecCtx != null) { var p = codecCtx; ffmpeg.avcodec_free_context(&p); codecCtx = null; }
            if (fmt != null) { var p = fmt; ffmpeg.avformat_close_input(&p); fmt = null; }
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls release only once; the disposing argument does not change what is
            // freed.
            if (disposedValue) return;
            Cleanup();
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
