/*
 * Applies a compressor, limiter, expander or noise gate to interleaved audio from an input stream
 * and scales it by a fixed volume. Each read pulls extra samples into a ring buffer for
 * look-ahead. For every frame it takes the peak over the frame plus the look-ahead window, maps
 * its decibel level through the threshold and ratio curve, and smooths the gain change with an
 * envelope follower before applying it. A Ratio of exactly 1 bypasses all of this and only applies
 * volume. Seeking resets the follower and buffer and recomputes the look-ahead length.
 */
using NWaves.Operations;
using NWaves.Utils;
using System;
using System.Linq;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio.Effects.Stream
{
    public class DynamicsProcessor : AudioStreamBase
    {
        /// <summary>
        /// T is 1 / ln 9, about 0.455. Attack and Release store value × T in the follower and
        /// divide by T when read, so an attack of 0.01 is stored as about 0.00455.
        /// </summary>
        private readonly float T = 1f / (float)Math.Log(9);
        private readonly DynamicsMode _mode;
        private readonly EnvelopeFollower _envelopeFollower;
        private readonly int _fs;
        private readonly float _minAmplitudeDb;
        private readonly bool isLookAheadEnabled;
        private readonly IAudioStream input;
        private readonly float volume;
        private int lookAheadSize;
        public float Threshold { get; set; }
        public float Ratio { get; set; }


        public float Attack
        {
            // In Expander and NoiseGate modes, Attack maps to the follower's release time and
            // Release to its attack time. Getter and setter mirror each other, so a value that is
            // set reads back unchanged.
            get => _mode is DynamicsMode.Expander or DynamicsMode.NoiseGate
                ? _envelopeFollower.ReleaseTime / T
                : _envelopeFollower.AttackTime / T;
            set
            {
                if (_mode is DynamicsMode.Expander or DynamicsMode.NoiseGate)
                    _envelopeFollower.ReleaseTime = value * T;
                else
                    _envelopeFollower.AttackTime = value * T;
            }
        }
        public float Release
        {
            get => _mode is DynamicsMode.Expander or DynamicsMode.NoiseGate
                ? _envelopeFollower.AttackTime / T
                : _envelopeFollower.ReleaseTime / T;
            set
            {
                if (_mode is DynamicsMode.Expander or DynamicsMode.NoiseGate)
                    _envelopeFollower.AttackTime = value * T;
                else
                    _envelopeFollower.ReleaseTime = value * T;
            }
        }
        public float MakeupGain { get; set; }

        RingBuffer<float> buffer = new(0);
        float[] readingBuffer = [];

        public DynamicsProcessor(
            IAudioStream input,
            float volume,
            DynamicsMode mode,
            float threshold,
            float ratio,
            float makeupGain = 0f,
            float attack = 0.01f,
            float release = 0.1f,
            bool isLookAheadEnabled = true,
            float minAmplitudeDb = -120f)
        {
            this.input = input;
            this.volume = volume;
            this.isLookAheadEnabled = isLookAheadEnabled;
            _mode = mode;
            _fs = input.Hz;
            // The follower's times given here are overwritten by the Attack and Release setters
            // below. _mode must already be assigned because those setters branch on it.
            _envelopeFollower = new EnvelopeFollower(_fs, 0.01f, 0.05f);
            _minAmplitudeDb = minAmplitudeDb;
            Threshold = threshold;
            Ratio = ratio;
            MakeupGain = makeupGain;
            Attack = attack;
            Release = release;
        }

        private float ProcessGain(float sample)
        {
            var value = Math.Abs(sample * volume);
            // A level at or below 1e-6, which is -120 dB, is replaced by _minAmplitudeDb, so
            // silence yields a finite level rather than the logarithm of zero.
            var input = value > 1e-6f ? (float)Scale.ToDecibel(value) : _minAmplitudeDb;

            float reduced = 0;
            switch (_mode)
            {
                case DynamicsMode.Compressor:
                case DynamicsMode.Limiter:
                    // Example: with Threshold -20, Ratio 4 and input -8 dB, reduced is -20 + 12/4
                    // = -17, so reduced - input is -9 dB.
                    reduced = input < Threshold ? input : Threshold + (input - Threshold) / Ratio;
                    break;
                case DynamicsMode.Expander:
                case DynamicsMode.NoiseGate:
                    // Example: with Threshold -40, Ratio 2 and input -50 dB, reduced is -40 +
                    // (-10) × 2 = -60, so reduced - input is -10 dB.
                    reduced = input > Threshold ? input : Threshold + (input - Threshold) * Ratio;
                    break;
            }

            // The follower smooths the level difference over time, and the smoothed amount is
            // subtracted from MakeupGain in dB to give a linear gain.
            var gain = _envelopeFollower.Process(reduced - input);
            return (float)Scale.FromDecibel(MakeupGain - gain);
        }

        protected override void seek(long position)
        {
            _envelopeFollower.Reset();
            input.Seek(position);
            buffer.Clear();
            // With Ratio 1 the method returns before lookAheadSize is recomputed, so the previous
            // value is kept.
            if (Ratio == 1f)
            {
                return;
            }

            // The look-ahead length is in interleaved samples: 0.01 s × 48000 Hz × 2 channels =
            // 960. It stays 0 until the first seek.
            lookAheadSize = isLookAheadEnabled ? (int)(Attack * Hz * Channel) : 0;
        }
        protected override int read(float[] destBuffer, int offset, int count)
        {
            if (Ratio == 1f)
            {
                // 圧縮しない場合は特別な処理をしない。
                var r = input.Read(destBuffer, offset, count);
                // This loop and the one below step two samples at a time and scale both, so they
                // treat the data as two interleaved channels.
                for (int i = 0; i < r; i += 2)
                {
                    destBuffer[offset + i] *= volume;
                    destBuffer[offset + i + 1] *= volume;
                }
                return r;
            }

            // rs is how much must be read so that the buffer holds count plus the look-ahead,
            // rounded up to even. Example: count 1024, look-ahead 960 and 960 buffered gives 1024.
            var rs = count + lookAheadSize - buffer.GetReadableLength();
            rs += rs % 2;
            if (readingBuffer.Length < rs)
            {
                readingBuffer = new float[rs];
            }
            // The buffer is cleared so that any part the input does not fill is zero.
            Array.Clear(readingBuffer);
            var read = input.Read(readingBuffer, 0, rs);
            buffer.Write(readingBuffer, 0, read);

            var r2 = buffer.Read(destBuffer, offset, count);
            for (int i = 0; i < r2; i += 2)
            {
                // The peak is taken over the rest of this read from the current frame onward. The
                // raw sample is passed, and ProcessGain applies volume itself.
                var peak = GetAheadPeak(buffer, destBuffer, offset + i, r2 - i);
                var gain = ProcessGain(peak);
                // One gain value is shared by both samples of a frame.
                destBuffer[offset + i] *= gain * volume;
                destBuffer[offset + i + 1] *= gain * volume;
            }

            return r2;
        }

        private float GetAheadPeak(RingBuffer<float> buffer, float[] destBuffer, int offset, int count)
        {
            float peak = 0;

            count = Math.Min(Channel + lookAheadSize, count);
            for (int i = 0; i < count; i++)
            {
                peak = Math.Max(peak, Math.Abs(destBuffer[offset + i]));
            }

            // The remainder of the window, up to Channel + lookAheadSize samples in total, comes
            // from the front of the ring buffer, which holds the samples that follow this read.
            count = Math.Min(Channel + lookAheadSize - count, buffer.GetReadableLength());
            for (int i = 0; i < count; i++)
            {
                peak = Math.Max(peak, Math.Abs(buffer.AccessValue(i)));
            }

            return peak;
        }

        public override int Hz => input.Hz;

        public override long Duration => input.Duration;
    }
}
