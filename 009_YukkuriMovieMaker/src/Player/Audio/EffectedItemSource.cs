/*
 * Builds the audio stream for one timeline item by chaining effect processors onto the item's own
 * audio source, then serves reads and seeks through the end of that chain. The constructor picks
 * processors from the item's settings and the flags passed in, registers each with the disposer,
 * and links them with Connect so that each one reads from the one before it. Reads are cut to a
 * fixed length derived from the item's frame count, return silence for negative positions, and
 * wrap failures in an exception that lists the whole chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Audio
{
    /// <summary>
    /// エフェクトが適用されたアイテムの音声
    /// </summary>
    class EffectedItemSource : AudioStreamBase
    {
        /// <summary>
        /// Head of the chain; Connect feeds it into the first processor.
        /// </summary>
        private readonly AudioStreamBase source;
        /// <summary>
        /// Tail of the chain; every read, seek and the reported Hz go through it.
        /// </summary>
        private readonly IAudioStream effected;

        public override int Hz => effected.Hz;
        /// <summary>
        /// The order of Add calls is the processing order, because Connect links the processors in
        /// list order.
        /// </summary>
        private readonly List<IAudioEffectProcessor> effects = new List<IAudioEffectProcessor>();
        /// <summary>
        /// Length in the units of Position and read counts; see the example at the end of the
        /// constructor.
        /// </summary>
        private readonly long duration;
        public override long Duration => duration;

        public EffectedItemSource(IAudioItem item, Scene scene, int hz, int fps, ResamplerMode resamplerMode, bool noVolumeControl = false, bool noEcho = false, bool noEffect = false)
        {
            this.source = item.CreateAudioSource(scene);
            disposer.Collect(source);
            {
                // Added first and unconditionally, so it always reads directly from the raw
                // source.
                var effect = new NegativeSeekableAudioStreamEffect();
                effects.Add(effect);
                disposer.Collect(effect);
            }

            // Only these three item types can loop; any other item type is treated as not looped.
            bool loop = item switch
            {
                AudioItem i => i.IsLooped,
                VideoItem i => i.IsLooped,
                SceneItem i => i.IsLooped,
                _ => false,
            };
            if (loop)
            {
                var effect = new LoopEffect(true);
                effects.Add(effect);
                disposer.Collect(effect);
            }

            if (item.ContentOffset != TimeSpan.Zero)
            {
                var effect = new ContentOffsetEffect(item.ContentOffset);
                effects.Add(effect);
                disposer.Collect(effect);
            }

            // Echo is added only if it is not suppressed and both the interval and the attenuation
            // are positive; the attenuation is divided by 100 before use.
            if (!noEcho && item.EchoIsEnabled && item.EchoInterval > 0 && item.EchoAttenuation > 0)
            {
                var effect = new EchoEffect(TimeSpan.FromSeconds(item.EchoInterval), item.EchoAttenuation / 100);
                effects.Add(effect);
                disposer.Collect(effect);
            }
            // When speeding up a source below 20000 Hz, this resampler runs before the rate
            // change; for example, PlaybackRate 300 gives a factor of 3, and Math.Max keeps the
            // factor at least 1.
            if (item.PlaybackRate > 100 && source.Hz < 20_000)
            {
                var effect = new Resampler(Math.Max(1, item.PlaybackRate / 100));
                effects.Add(effect);
                disposer.Collect(effect);
            }
            if (item.PlaybackRate != 100)
            {
                var effect = new PlaybackRateEffect(item.PlaybackRate / 100);
                effects.Add(effect);
                disposer.Collect(effect);
            }

            if (item is VoiceItem && hz != 0)
            {
                // MediaFoundation maps to null, so no Upsampler is added and only the Resampler
                // below changes the rate; unknown modes fall back to Cubic.
                IInterpolationAlgorithm? intpl = resamplerMode switch
                {
                    ResamplerMode.NearestNeighbor => new NearestNeighbor(),
                    ResamplerMode.Linear => new Linear(),
                    ResamplerMode.Cubic => new Cubic(),
                    ResamplerMode.MitchellNetravali => new MitchellNetravali(),
                    ResamplerMode.Lanczos=> new Lanczos(),
                    ResamplerMode.Blackman => new Blackman(),
                    ResamplerMode.Hanning => GeneralizedHamming.CreateHanning(),
                    ResamplerMode.Hamming => GeneralizedHamming.CreateHamming(),
                    ResamplerMode.MediaFoundation => null,
                    _ => new Cubic(),
                };
                if (intpl != null)
                {
                    var effect = new Upsampler(hz, intpl);
                    effects.Add(effect);
                    disposer.Collect(effect);
                }
            }
            // An hz of 0 skips resampling to a target rate, both here and after the effects.
            if (hz != 0)
            {
                var effect = new Resampler(hz);
                effects.Add(effect);
                disposer.Collect(effect);
            }

            if (!noEffect)
            {
                // User effects receive the item length as a TimeSpan converted from frames.
                var itemDuration = FrameTime.FrameToTime(item.Length, fps);
                foreach (var egx in item.AudioEffects.Where(x => x.IsEnabled).Select(x => x.CreateAudioEffect(itemDuration)))
                {
                    effects.Add(egx);
                    disposer.Collect(egx);
                }
            }

            if (!noVolumeControl)
            {
                var effect = new VolumePanEffect(FrameTime.FrameToTime(item.Length, fps), item.Volume, item.Pan, item.FadeIn, item.FadeOut);
                effects.Add(effect);
                disposer.Collect(effect);
            }
            // A second resampler to hz is added after the user effects and the volume stage, so
            // the chain ends with it.
            if (hz != 0)
            {
                var effect = new Resampler(hz);
                effects.Add(effect);
                disposer.Collect(effect);
            }
            this.effected = Connect(source, effects);

            var dur = FrameTime.FrameToTime(item.Length, fps);
            // Example: Hz 48000 and a length of 1.5 s give 72000, doubled to 144000; the doubling
            // keeps the value even.
            duration = (long)(effected.Hz * dur.TotalSeconds) * 2;
        }


        protected override int read(float[] destBuffer, int offset, int count)
        {
            int nega = 0;
            if (Position < 0)
            {
                // Example: Position -10 and count 100 give nega 10; ten zeros are written, and the
                // remaining 90 are read at offset + 10.
                nega = (int)Math.Min(count, -Position);
                Array.Clear(destBuffer, offset, nega);
                count -= nega;
                offset += nega;
            }

            // Samples left before duration, rounded down to even; for example, duration 1000 and
            // Position 995 leave 5, which becomes 4.
            var forward = duration - Position - nega;
            forward -= forward % 2;

            // At or past the end, count becomes 0, so only the silent prefix is returned.
            count = (int)Math.Max(0, Math.Min(forward, count));
            try
            {
                return effected.Read(destBuffer, offset, count) + nega;
            }
            catch (SharpGen.Runtime.SharpGenException)
            {
                // SharpGen exceptions are rethrown unchanged, without the chain description.
                throw;
            }
            catch (Exception ce)
            {
                // Builds a description of the chain from the source through each processor to the
                // output, plus the voice upsampling setting.
                string effects = $"{source} -> ";
                foreach (var egx in this.effects)
                {
                    effects += $"{egx} -> ";
                }
                effects += $"output ,{nameof(Texts.VoiceUpsamplingMode)}:{YMMSettings.Default.VoiceUpsamplingMode}";
                throw new Exception(Texts.AudioLoadingFailureMessage + "\r\n" + effects, ce);
            }
        }
        protected override void seek(long position)
        {
            // Negative targets seek the chain to 0; read supplies silence until Position reaches
            // 0.
            effected.Seek(Math.Max(0, position));
        }

        /// <summary>
        /// Sets each non-null processor's Input to the previous stage and returns the last one, or
        /// the source itself when there are no processors.
        /// </summary>
        private static IAudioStream Connect(IAudioStream source, IEnumerable<IAudioEffectProcessor> effects)
        {
            IAudioStream first = source;

            foreach (var effect in effects.Where(x => x is not null))
            {
                effect.Input = first;
                first = effect;
            }
            return first;

        }
    }
}
