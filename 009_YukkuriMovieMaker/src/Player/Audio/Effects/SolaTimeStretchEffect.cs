/*
 * Changes tempo and pitch with a SoundTouch processor. read drains processed frames into the
 * caller's buffer. Whenever the processor has nothing ready, it feeds the processor about one
 * second of input, and it flushes once input runs dry. seek prepares everything: it sizes the feed
 * buffer, which is empty until then, and sets the processor's tempo, pitch, channel count and
 * rate. Duration divides the input length by tempo.
 */
using SoundTouch;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    unsafe class SolaTimeStretchEffect : EffectBase
    {
        double tempo;
        double pitch;
        readonly SoundTouchProcessor processor;
        bool isEndOfStream = false;
        float[] buffer;
        public override int Hz => Input.Hz;
        public override long Duration => (long)(Input.Duration / tempo);

        public SolaTimeStretchEffect(double tempo, double pitch)
        {
            this.tempo = tempo;
            this.pitch = pitch;
            processor = new();
            buffer = Array.Empty<float>();
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            int processed = 0;
            while (processed < count)
            {
                // The span runs from the current write point to the end of the requested range.
                // Its length counts floats, so it is halved into stereo frames for ReceiveSamples.
                var s = MemoryMarshal.CreateSpan(ref destBuffer[offset + processed], offset + count - (offset + processed));
                var r = processor.ReceiveSamples(s, s.Length / 2);
                if (r != 0)
                {
                    // r counts frames, so it is doubled to count interleaved values.
                    processed += r * 2;
                    continue;
                }

                // After a flush has been drained, reading stops and returns a short count.
                if (isEndOfStream)
                {
                    break;
                }

                var n = Input.Read(buffer, 0, buffer.Length);
                if (n != 0)
                {
                    // Only the n values actually read are passed, as n/2 stereo frames.
                    processor.PutSamples(buffer[..n], n / 2);
                }
                else
                {
                    isEndOfStream = true;
                    processor.Flush();
                }
            }
            return processed;
        }
        protected override void seek(long position)
        {
            // An output position times tempo gives the input position. Example: 10000 at tempo 2
            // seeks Input to 20000.
            Input.Seek((long)(position * tempo));
            isEndOfStream = false;
            // Input.Hz × 2 values hold one second of stereo audio.
            var samples = Input.Hz * 2;
            if (buffer.Length != samples)
            {
                buffer = new float[samples];
            }
            // Clear drops frames still held from before the seek so they don't play at the new
            // position.
            processor.Clear();
            processor.Tempo = tempo;
            processor.Pitch = pitch;
            processor.Channels = 2;
            processor.SampleRate = Input.Hz;
        }
    }
}
