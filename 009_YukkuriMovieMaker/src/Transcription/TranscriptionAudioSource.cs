/*
 * Builds the audio stream that a transcription plugin reads from a timeline. The constructor wraps
 * a timeline source in further stages, each only when needed: a start offset, a resampler and a
 * stereo-to-mono downmix. Every stage goes into one collector, so disposing this object releases
 * the whole chain. Reads, seeks, Hz, Position and Duration all go to the last stage built.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Audio.Effects.Stream;
using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Transcription
{
    internal class TranscriptionAudioSource : IAudioStream
    {
        public int Hz => this.source.Hz;
        public long Position => this.source.Position;
        public long Duration => this.source.Duration;

        private readonly IAudioStream source;
        private readonly DisposeCollector disposer = new();

        public TranscriptionAudioSource(Timeline timeline, Scenes scenes, TranscriptionSupportedAudioFormat format, TimeSpan startFrom)
        {
            IAudioStream? src = new TimelineSource(new Scene(timeline, scenes, []));
            disposer.Collect(src);

            // A zero start time adds no offset stage.
            if (startFrom != TimeSpan.Zero)
            {
                src = new ContentOffsetEffect(startFrom)
                {
                    Input = src,
                };
                disposer.Collect(src);
            }

            // Resampling is added only when the plug-in names a rate that differs; a null rate
            // means any rate.
            if (format.SampleRate is int hz && src.Hz != hz)
            {
                src = new Resampler(hz)
                {
                    Input = src,
                };
                disposer.Collect(src);
            }

            // Only a request for exactly one channel adds the downmix; a null or any other channel
            // count leaves the stream unchanged.
            if (format.Channels is 1)
            {
                src = new StereoToMonoralAudioStream(src);
                disposer.Collect(src);
            }

            // The finished chain is rewound to position 0 before it is handed out.
            src.Seek(0);

            this.source = src;
        }

        public void Dispose()
        {
            disposer.Dispose();
        }

        public int Read(float[] destBuffer, int offset, int count)
        {
            return this.source.Read(destBuffer, offset, count);
        }

        public void Seek(TimeSpan time)
        {
            this.source.Seek(time);
        }

        public void Seek(long position)
        {
            this.source.Seek(position);
        }
    }
}
