/*
 * Converts a stream's sample rate through a Media Foundation transform. The target is either a
 * fixed rate or the input rate times a factor, depending on which constructor was used. The
 * transform's input type uses Input.Hz and its output type uses Hz. Duration and seek convert
 * between the two with the ratio Hz / Input.Hz. When both rates are equal, read and seek skip the
 * transform and use Input directly. Hz is recomputed from Input on every access, so Input must be
 * set before Hz, Duration or CreateMFT are used.
 */
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    class Resampler : MFTEffectBase
    {
        /// <summary>
        /// True only when the double constructor was used. It makes Hz use resampleRate instead of
        /// hzTo.
        /// </summary>
        private readonly bool resampleByRate;
        private readonly double resampleRate;
        private readonly int hzTo;

        public override long Duration
        {
            get
            {
                var duration = Input.Duration;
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
                    // Example: 96000 values from 44100 to 48000 give 96000 × 48000 / 44100 =
                    // 104489.79. That truncates to 104489 and is made even as 104488.
                    var d = (long)(duration * (1.0 * Hz / Input.Hz));
                    return d - d % 2;
                }
            }
        }
        public override int Hz
        {
            get
            {
                // The fixed-target constructor returns its rate regardless of the input.
                if (!resampleByRate)
                {
                    return hzTo;
                }
                // Example: 44100 × 0.5 = 22050. Fractional results are truncated toward zero.
                return (int)(Input.Hz * resampleRate);
            }
        }

        /// <summary>
        /// Resamples to a fixed output rate in Hz.
        /// </summary>
        public Resampler(int to)
        {
            hzTo = to;
        }
        /// <summary>
        /// Resamples to the input rate times this factor.
        /// </summary>
        public Resampler(double rate)
        {
            resampleByRate = true;
            resampleRate = rate;
        }

        protected override IMFTransform CreateMFT()
        {
            var transformer = new IMFTransform(IntPtr.Zero);
            unsafe
            {
                // Fills the empty wrapper with the COM object for the class ID given here.
                SharpGen.Runtime.ComUtilities.CreateComInstance(new Guid("f447b69e-1884-4a7e-8055-346f74d6edb3"), SharpGen.Runtime.ComContext.InprocServer, typeof(IMFTransform).GUID, transformer);
            }
            {
                using var inputMediaType = MediaFactory.MFCreateMediaType();
                // The input side describes the source as it arrives, at Input.Hz.
                var samplesPerSec = Input.Hz;
                var bitsPerSample = 32;
                var channels = 2;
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
                // The output side uses the computed Hz, so the transform converts Input.Hz to Hz.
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

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // Equal rates need no conversion, so the transform is never fed.
            if (Input.Hz == Hz)
            {
                return Input.Read(destBuffer, offset, count);
            }
            return base.read(destBuffer, offset, count);
        }
        protected override void seek(long position)
        {
            if (Input.Hz == Hz)
            {
                Input.Seek(position);
                return;
            }
            // Example: output position 1000 at 48000 Hz from a 44100 Hz input gives 1000 × 44100 /
            // 48000 = 918.75. That truncates to 918, which is already even.
            position = (long)(position * (1.0 * Input.Hz / Hz));
            position = position - position % 2;//奇数だと値がおかしくなるので偶数にする
            base.seek(position);
        }
    }
}
