using FFmpeg.AutoGen;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public unsafe partial class FFmpegAudioFileSource
    {
        /// <summary>
        /// Opens the decoder of the audioTrackIndex-th audio stream (counted from 1 among audio
        /// streams only; 0 also picks the first) and reads its rate, start and duration. In
        /// Matroska/WebM the video stream's index is also kept, because Seek may use its cues.
        /// </summary>
        private bool SetupAudioStream(int audioTrackIndex)
        {
            var audioCount = 0;
            for (var i = 0; i < fmt->nb_streams; i++)
            {
                var stream = fmt->streams[i];
                if (stream->codecpar->codec_type != AVMediaType.AVMEDIA_TYPE_AUDIO)
                    continue;
                if (++audioCount >= audioTrackIndex)
                {
                    audioStreamIndex = i;
                    break;
                }
            }
            if (audioStreamIndex < 0)
                return false;

            var audioStream = fmt->streams[audioStreamIndex];
            var codec = ffmpeg.avcodec_find_decoder(audioStream->codecpar->codec_id);
            if (codec == null)
                return false;

            codecCtx = ffmpeg.avcodec_alloc_context3(codec);
            if (codecCtx == null)
                return false;
            if (ffmpeg.avcodec_parameters_to_context(codecCtx, audioStream->codecpar) < 0)
                return false;
            codecCtx->pkt_timebase = audioStream->time_base;
            if (ffmpeg.avcodec_open2(codecCtx, codec, null) < 0)
                return false;

            timeBase = audioStream->time_base;
            Hz = codecCtx->sample_rate;
            if (Hz <= 0)
                return false;

            var ticks = new AVRational { num = 1, den = (int)TimeSpan.TicksPerSecond };
            if (audioStream->start_time != ffmpeg.AV_NOPTS_VALUE)
                streamStartTime = TimeSpan.FromTicks(ffmpeg.av_rescale_q(audioStream->start_time, timeBase, ticks));
            else if (fmt->start_time != ffmpeg.AV_NOPTS_VALUE)
                streamStartTime = TimeSpan.FromTicks(fmt->start_time * 10);

            // The stream's own duration is preferred; the container's (in microseconds) is the fallback.
            if (audioStream->duration > 0 && audioStream->duration != ffmpeg.AV_NOPTS_VALUE)
                Duration = TimeSpan.FromTicks(ffmpeg.av_rescale_q(audioStream->duration, timeBase, ticks));
            else if (fmt->duration > 0 && fmt->duration != ffmpeg.AV_NOPTS_VALUE)
                Duration = TimeSpan.FromTicks(fmt->duration * 10);

            if (IsMatroskaOrWebm())
            {
                var video = ffmpeg.av_find_best_stream(fmt, AVMediaType.AVMEDIA_TYPE_VIDEO, -1, -1, null, 0);
                videoStreamIndexForSeek = video >= 0 ? video : -1;
                audioIndexMissing = ffmpeg.avformat_index_get_entries_count(audioStream) == 0;
            }
            return true;
        }

        /// <summary>
        /// Converts whatever the decoder gives to interleaved 32-bit float stereo at the same rate.
        /// </summary>
        private bool SetupResampler()
        {
            AVChannelLayout outLayout;
            ffmpeg.av_channel_layout_default(&outLayout, Channels);

            var inLayout = codecCtx->ch_layout;
            if (inLayout.order == AVChannelOrder.AV_CHANNEL_ORDER_UNSPEC)
                ffmpeg.av_channel_layout_default(&inLayout, inLayout.nb_channels > 0 ? inLayout.nb_channels : 1);

            SwrContext* s = null;
            if (ffmpeg.swr_alloc_set_opts2(&s, &outLayout, AVSampleFormat.AV_SAMPLE_FMT_FLT, Hz,
                &inLayout, codecCtx->sample_fmt, codecCtx->sample_rate, 0, null) < 0 || s == null)
                return false;
            swr = s;
            return ffmpeg.swr_init(swr) >= 0;
        }
    }
}
