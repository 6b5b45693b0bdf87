/*
 * Changes playback speed by resampling through a Media Foundation transform. The transform's input
 * type declares a sample rate of Hz times the rate, while its output type declares Hz, so the same
 * samples come out compressed or stretched in time. Duration, seek and read share one scaling: the
 * output length is the input length divided by the rate, and an output position maps to an input
 * position by multiplying by the rate. A rate of exactly 1 goes straight to Input. Zero or
 * negative rates read nothing. Other rates go to the base class, which drives the transform built
 * by CreateMFT.
 */
using System.Buffers;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Player.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class PlaybackRateEffect : MFTEffectBase
    {
        /// <summary>
        /// Speed multiplier, where 1 is normal speed. It is fixed at construction and read by every
        /// member below.
        /// </summary>
        double playbackRate;
        public PlaybackRateEffect(double PlaybackRate)
        {
            playbackRate = PlaybackRate;
        }

        public override long Duration
        {
            get
            {
                var duration = Input.Duration;
                // An unbounded input, marked by long.MaxValue, stays unbounded instead of being
                // divided.
                if (duration == long.MaxValue)
                {
                    return long.MaxValue;
                }
                else if (duration == 0)
                {
                    return 0;
                }
                else
                {
                    // A zero rate would divide by zero, so it reports zero length instead.
                    if (playbackRate == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        // Example: 1000 values at rate 0.3 give 3333.33, truncated to 3333. The
                        // next line drops that to 3332 so left/right pairs stay whole.
                        var d = (long)(duration * 1.0 / Math.Abs(playbackRate));
                        return d - d % 2;
                    }
                }
            }
        }
        /// <summary>
        /// The output keeps the input's rate. Only the declared input rate of the transform is
        /// scaled.
        /// </summary>
        public override int Hz => Input.Hz;

        protected override IMFTransform CreateMFT()
        {
            // Empty wrapper that CreateComInstance fills with the COM object for the class ID
            // given on the next line.
            var transformer = new IMFTransform(IntPtr.Zero);
            unsafe
            {
                SharpGen.Runtime.ComUtilities.CreateComInstance(new Guid("f447b69e-1884-4a7e-8055-346f74d6edb3"), SharpGen.Runtime.ComContext.InprocServer, typeof(IMFTransform).GUID, transformer);
            }
            {
                using var inputMediaType = MediaFactory.MFCreateMediaType();

                // Non-positive rates fall back to 1 so the media type still gets a valid sample
                // rate. read and seek never use the transform for those rates.
                var rate = playbackRate <= 0 ? 1 : playbackRate;
                // Example: Hz 48000 at rate 1.5 declares 72000 on the input side while the output
                // stays at 48000. Each output second then consumes 1.5 seconds of input.
                var samplesPerSec = (int)(Hz * rate / 1);
                var bitsPerSample = 32;
                var channels = 2;
                // Bytes per frame are 4 bytes per float times AudioStreamBase.Channel. Average
                // bytes per second are that value times the declared rate.
                int blockAlignment = (bitsPerSample / 8) * AudioStreamBase.Channel;
                int averageBytesPerSeconds = blockAlignment * samplesPerSec;

                inputMediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
                inputMediaType.Set(MediaTypeAttributeKeys.Subtype, AudioFormatGuids.Float);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, samplesPerSec);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, bitsPerSample);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, channels);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioPreferWaveformatex, 1);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioBlockAlignment, blockAlignment);
                inputMediaType.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, averageBytesPerSeconds);

                transformer.SetInputType(0, inputMediaType, 0);
            }
            {
                using var outputMediaType = MediaFactory.MFCreateMediaType();
                // The output type uses the unscaled Hz, the same value this effect reports to its
                // consumers.
                var samplesPerSec = Hz;
                var bitsPerSample = 32;
                var channels = 2;
                int blockAlignment = (bitsPerSample / 8) * AudioStreamBase.Channel;
                int averageBytesPerSeconds = blockAlignment * samplesPerSec;

                outputMediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
                outputMediaType.Set(MediaTypeAttributeKeys.Subtype, AudioFormatGuids.Float);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, samplesPerSec);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, bitsPerSample);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, channels);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioPreferWaveformatex, 1);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioBlockAlignment, blockAlignment);
                outputMediaType.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, averageBytesPerSeconds);

                transformer.SetOutputType(0, outputMediaType, 0);
            }
            return transformer;
        }
        protected override void seek(long position)
        {
            // For zero or negative rates nothing is positioned, matching read, which returns no
            // samples for them.
            if (playbackRate == 0) return;
            if (playbackRate < 0) return;
            // At normal speed the position passes through unchanged and the transform is skipped,
            // as in read.
            if (playbackRate == 1)
            {
                Input.Seek(position);
                return;
            }
            // Example: output position 1001 at rate 1.5 gives input position 1501.5, truncated to
            // 1501, then made even as 1500.
            position = (long)(position * playbackRate / 1);
            position = position - position % 2;//奇数だと値がおかしくなるので偶数にする
            base.seek(position);
        }
        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Zero and negative rates return 0 values without touching Input.
            if (playbackRate == 0) return 0;
            if (playbackRate < 0) return 0;
            if (playbackRate == 1)
            {
                return Input.Read(destBuffer, offset, count);
            }
            return base.read(destBuffer, offset, count);
        }
    }
}
