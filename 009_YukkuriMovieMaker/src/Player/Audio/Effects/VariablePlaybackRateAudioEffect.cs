/*
 * Builds the variable playback-rate chain: Input feeds a content window, then the resampling
 * playback-rate effect, then, in SOLA mode, a pitch correction stage. Hz, Duration, read and seek
 * all forward to the last stage. Input is set at the head of the chain. Every stage is registered
 * with the disposer.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class VariablePlaybackRateAudioEffect : EffectBase
    {
        private readonly PlaybackRateMap map;
        private readonly VirtualContentWindowEffect contentWindowEffect;
        private readonly VariablePlaybackRateEffect playbackRateEffect;
        private readonly IAudioEffectProcessor output;

        public override int Hz => output.Hz;

        public override long Duration => output.Duration;

        public override IAudioStream Input
        {
            get => contentWindowEffect.Input;
            set => contentWindowEffect.Input = value;
        }

        public VariablePlaybackRateAudioEffect(Animation rate, TimeSpan itemDuration, int fps, PlaybackRateAudioProcessingMode mode)
        {
            // Every stage shares this frame count and one PlaybackRateMap, so they agree on the
            // rate curve.
            var itemLength = FrameTime.TimeToFrame(itemDuration, fps);

            map = new PlaybackRateMap(rate);
            // The window length follows the content the rate curve actually consumes. This limits
            // how much an input reported as infinite is read.
            contentWindowEffect = new VirtualContentWindowEffect(TimeSpan.Zero, true, ()
                => map.GetConsumedContentRange(itemLength, fps).WindowDuration);
            playbackRateEffect = new VariablePlaybackRateEffect(
                map,
                itemLength,
                fps,
                TimeSpan.Zero,
                false,
                () => contentWindowEffect.IsWindowEnabled
                    ? map.GetConsumedContentRange(itemLength, fps).BackwardDuration
                    : null)
            {
                Input = contentWindowEffect,
            };

            disposer.Collect(map);
            disposer.Collect(contentWindowEffect);
            disposer.Collect(playbackRateEffect);

            // Only SOLA mode adds pitch correction. Other modes output the pitch-changed resampled
            // audio.
            if (mode is PlaybackRateAudioProcessingMode.Sola)
            {
                var solaEffect = new VariableSolaPitchCorrectionEffect(map, itemLength, fps)
                {
                    Input = playbackRateEffect,
                };
                disposer.Collect(solaEffect);
                output = solaEffect;
            }
            else
            {
                output = playbackRateEffect;
            }
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            return output.Read(destBuffer, offset, count);
        }

        protected override void seek(long position)
        {
            output.Seek(position);
        }
    }
}
