/*
 * Blends a generated noise stream into the input audio, with animated strength and amplitude. seek
 * rebuilds the noise generator for the item's noise type and moves it to the same position as
 * Input, so seek must run before the first read. read then mixes each interleaved sample with the
 * noise sample at the same offset.
 */
using YukkuriMovieMaker.Player.Audio.Effects.Stream;
using YukkuriMovieMaker.Project.Effects.Audio;
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal class NoiseEffect : EffectBase
    {
        private readonly Project.Effects.Audio.NoiseEffect item;
        private readonly TimeSpan duration;
        private IAudioStream? noiseStream;
        private long position = 0;
        private float[] noiseBuffer;

        public NoiseEffect(Project.Effects.Audio.NoiseEffect item, TimeSpan duration)
        {
            this.item = item;
            this.duration = duration;

            noiseBuffer = [];
        }

        public override int Hz => Input.Hz;

        public override long Duration => Input.Duration;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            var readSize = Input.Read(destBuffer, offset, count);
            // Clears everything after the input's data up to the end of the requested range, so a
            // short read leaves silence to mix noise into.
            for (int i = offset + readSize; i < offset + count; i++)
            {
                destBuffer[i] = 0;
            }

            // The scratch buffer only grows. It is indexed with the caller's offset so that both
            // buffers line up.
            if (noiseBuffer.Length < offset + count)
            {
                noiseBuffer = new float[offset + count];
            }
            noiseStream!.Read(noiseBuffer, offset, count);

            // Strength and amplitude are percentages. With strength 25 and amplitude 50, a sample
            // x becomes 0.75x + 0.125n.
            var frameDuration = (long)(Hz * duration.TotalSeconds);
            for (int i = 0; i < count; i++)
            {
                // The values are looked up once per frame and shared by both samples of the pair.
                var framePosition = (position + i) / 2;
                var rate = (float)(item.Strength.GetValue(framePosition, frameDuration, Hz) / 100);
                var amp = (float)(item.Amplitude.GetValue(framePosition, frameDuration, Hz) / 100);

                destBuffer[offset + i] = (destBuffer[offset + i] * ( 1 - rate) + noiseBuffer[offset + i] * amp * rate);
            }

            // The full count is both counted and returned, because the zero padding and the noise
            // cover the whole range even when Input returns fewer samples.
            position += count;
            return count;
        }

        protected override void seek(long position)
        {
            // Any previous generator is disposed and replaced, so every seek restarts noise
            // generation for the current type and stereo setting.
            if (noiseStream is not null)
            {
                disposer.RemoveAndDispose(ref noiseStream);
            }
            // Any noise type other than the five listed throws NotImplementedException.
            noiseStream = item.NoiseType switch
            {
                NoiseType.White => ColoredNoiseAudioStream.CreateWhiteNoise(Hz, item.IsStereo, 4096),
                NoiseType.Pink => ColoredNoiseAudioStream.CreatePinkNoise(Hz, item.IsStereo, 4096),
                NoiseType.Brown => new BrownNoiseStream(Hz, item.IsStereo, null),
                NoiseType.Blue => ColoredNoiseAudioStream.CreateBlueNoise(Hz, item.IsStereo, 4096),
                NoiseType.Violet => ColoredNoiseAudioStream.CreateVioletNoise(Hz, item.IsStereo, 4096),
                _ => throw new NotImplementedException($"{item.NoiseType} is not implemented"),
            };
            disposer.Collect(noiseStream);
            this.position = position;
            Input.Seek(position);
            // Both streams are moved to the same position so the noise stays aligned with the
            // input.
            noiseStream.Seek(position);
        }
    }
}
