/*
 * Turns blocks of interleaved stereo float samples into per-frame level and loudness readings that
 * a player can show at its current playback time. Seek sets the sample rate and start position and
 * clears all state. Process must then be called with consecutive blocks; it splits each block into
 * sixtieths and queues time-stamped peak, RMS and loudness values. SetCurrentPosition picks the
 * latest queued value at or before a given time and publishes it through the bindable Left, Right
 * and Loudness properties, computing hold peaks and decay as it does. Positions throughout count
 * interleaved floats, so one second is hz * 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio
{
    public class SoundLevelMeter : Bindable
    {
        /// <summary>
        /// Queues of computed frames in ascending buffer position; SetCurrentPosition trims them as
        /// playback advances.
        /// </summary>
        private readonly List<LevelMeterFrameValue> leftValues = [];
        private readonly List<LevelMeterFrameValue> rightValues = [];
        private readonly List<LevelMeterFrameValue> loudnessValues = [];

        /// <summary>
        /// Length of the RMS history, in frames of 1/60 second.
        /// </summary>
        private const int stockFrameCount = 5;
        public static int StockFrameCount => stockFrameCount;

        private LevelMeterValue left = LevelMeterValue.Silent;
        public bool IsSoundLevelMeterEnabled { get => isSoundLevelMeterEnabled; set => Set(ref isSoundLevelMeterEnabled, value); }
        /// <summary>
        /// The setter names LevelMeterText as well, because that text is built from left and right.
        /// </summary>
        public LevelMeterValue Left { get => left; set => Set(ref left, value, nameof(Left), nameof(LevelMeterText)); }
        private LevelMeterValue right = LevelMeterValue.Silent;
        public LevelMeterValue Right { get => right; set => Set(ref right, value, nameof(Right), nameof(LevelMeterText)); }
        private LevelMeterValue loudness = LevelMeterValue.Silent;
        public bool IsLoudnessMeterEnabled { get => isLoudnessMeterEnabled; set => Set(ref isLoudnessMeterEnabled, value); }
        public LevelMeterValue Loudness { get => loudness; set => Set(ref loudness, value, nameof(Loudness), nameof(LoudnessText)); }

        public string LevelMeterText => $"L: {left.Curremt.Peak:F1}dB\r\nR: {right.Curremt.Peak:F1}dB";
        public string LoudnessText => $"{loudness.Curremt.Peak:F1}LUFS";

        private bool isSoundLevelMeterEnabled = true;
        private bool isLoudnessMeterEnabled = true;

        /// <summary>
        /// An amplitude of 0.001 equals -60 dB, so anything quieter is clamped to the same -60 dB
        /// floor the Silent records use.
        /// </summary>
        private const float minVolume = 0.001f;
        private long hz;
        /// <summary>
        /// Tail of the previous block, StockFrameCount frames long, prepended so RMS windows can
        /// reach back across block boundaries.
        /// </summary>
        private float[] prevSamples;
        private long bufferOffset;
        private ItuRBs1770v3LoudnessAnalyzer loudnessAnalyzer;


        public void Seek(TimeSpan time, int hz)
        {
            this.hz = hz;
            // With hz 48000: 48000 * 2 * 5 / 60 = 8000 floats, that is five frames of 1600
            // interleaved floats.
            var length = hz * 2 * StockFrameCount / 60;
            if (prevSamples == null || prevSamples.Length != length)
            {
                prevSamples = new float[length];
            }
            else
            {
                Array.Clear(prevSamples);
            }
            loudnessAnalyzer = new ItuRBs1770v3LoudnessAnalyzer(hz);
            loudnessAnalyzer.Reset();
            // Two seconds at 48000 Hz gives 192000, the same interleaved-float scale used for
            // every stored position.
            bufferOffset = (long)(time.TotalSeconds * hz * 2d);
            leftValues.Clear();
            rightValues.Clear();
            loudnessValues.Clear();
            // The current readings stay visible while the holds restart from silence.
            Left = new(Left.Curremt, LevelMeterHoldValue.Silent);
            Right = new(Right.Curremt, LevelMeterHoldValue.Silent);
            Loudness = new(Loudness.Curremt, LevelMeterHoldValue.Silent);
        }

        public void Process(float[] samplesPerSecond)
        {
            if (!IsSoundLevelMeterEnabled && !IsLoudnessMeterEnabled)
            {
                return;
            }
            // A 96000-float block gives length 1600 and 60 frames; each frame's pos is its start
            // offset in the stream.
            var length = samplesPerSecond.Length / 60;
            var splits = samplesPerSecond.Length / length;
            for (var i = 0; i < splits; i++)
            {
                var start = length * i;
                var sampleLength = Math.Min(length, samplesPerSecond.Length - length * i);
                var sample = samplesPerSecond[start..(start + sampleLength)];
                var pos = bufferOffset + length * i;

                if (IsSoundLevelMeterEnabled)
                {
                    // Even indices are the left channel and odd indices the right.
                    var maxL = sample.Where((x, i) => i % 2 == 0).Select(Math.Abs).Max();
                    var maxR = sample.Where((x, i) => i % 2 == 1).Select(Math.Abs).Max();
                    var peakL = maxL < minVolume ? -60d : 20d * Math.Log10(maxL);
                    var peakR = maxR < minVolume ? -60d : 20d * Math.Log10(maxR);

                    // Index length * i in the concatenation is the start of the five frames before
                    // frame i, so taking six frames yields those five plus the current one; for i
                    // = 0 this is all of prevSamples and the first frame.
                    var stocked = prevSamples.Concat(samplesPerSecond).Skip(length * i).Take(length * (StockFrameCount + 1)).ToArray();
                    var pL = stocked.Where((x, i) => i % 2 == 0).Select(x => x * x).Average();
                    var pR = stocked.Where((x, i) => i % 2 == 1).Select(x => x * x).Average();
                    double rmsL = Math.Sqrt(pL);
                    double rmsR = Math.Sqrt(pR);
                    //ある程度以下の音であれば、マイナス無限大として扱う
                    var rmsLToUse = rmsL < minVolume ? -60d : 20d * Math.Log10(rmsL);
                    var rmsRToUse = rmsR < minVolume ? -60d : 20d * Math.Log10(rmsR);

                    leftValues.Add(new(pos, peakL, rmsLToUse));
                    rightValues.Add(new(pos, peakR, rmsRToUse));
                }

                if (IsLoudnessMeterEnabled)
                {
                    // The analyzer is fed every frame in order, and its momentary and short-term
                    // values go into the Peak and Rms slots of the frame record.
                    loudnessAnalyzer.Process(sample);
                    var momentary = loudnessAnalyzer.Momentary;
                    var shortTerm = loudnessAnalyzer.ShortTerm;

                    loudnessValues.Add(new(pos, momentary, shortTerm));
                }
            }
            // Keeps the last StockFrameCount frames for the next call, so each block must be at
            // least prevSamples.Length long.
            Array.Copy(samplesPerSecond, samplesPerSecond.Length - prevSamples.Length, prevSamples, 0, prevSamples.Length);
            bufferOffset += samplesPerSecond.Length;
        }

        public void SetCurrentPosition(TimeSpan time, bool isDecayed)
        {
            // Uses the same interleaved scale as bufferOffset, so times and queued positions
            // compare directly.
            var position = (long)(time.TotalSeconds * hz * 2d);
            var leftValue = leftValues.LastOrDefault(x => x.BufferPosition <= position);
            var rightValue = rightValues.LastOrDefault(x => x.BufferPosition <= position);
            var loudnessValue = loudnessValues.LastOrDefault(x => x.BufferPosition <= position);
            // If no frame exists yet at or before the position, the displayed value stays
            // unchanged.
            if (leftValue != null)
            {
                Left = CreateLevelMeterValue(Left, leftValue, isDecayed);
                // Drops older frames but keeps the one shown, so a repeated call with the same
                // time finds it again.
                leftValues.RemoveAll(x => x.BufferPosition < leftValue.BufferPosition);
            }
            if (rightValue != null)
            {
                Right = CreateLevelMeterValue(Right, rightValue, isDecayed);
                rightValues.RemoveAll(x => x.BufferPosition < rightValue.BufferPosition);
            }
            if (loudnessValue != null)
            {
                Loudness = CreateLevelMeterValue(Loudness, loudnessValue, isDecayed);
                loudnessValues.RemoveAll(x => x.BufferPosition < loudnessValue.BufferPosition);
            }
        }

        /// <summary>
        /// For loudness frames, Peak holds momentary loudness and Rms holds short-term loudness.
        /// </summary>
        public record LevelMeterFrameValue(long BufferPosition, double Peak, double Rms)
        {
            public static LevelMeterFrameValue Silent => new(0, -60d, -60d);
        }
        public record LevelMeterHoldValue(long BufferPosition, double Peak)
        {
            public static LevelMeterHoldValue Silent => new(0, -60d);
        }
        public record LevelMeterValue(LevelMeterFrameValue Curremt, LevelMeterHoldValue Hold)
        {
            public static LevelMeterValue Silent => new(LevelMeterFrameValue.Silent, LevelMeterHoldValue.Silent);
        };

        private LevelMeterValue CreateLevelMeterValue(LevelMeterValue oldValue, LevelMeterFrameValue newValue, bool isDecayed)
        {
            // The hold follows the new peak when it is at least as loud, or when the held value is
            // more than 10 seconds (hz * 2 * 10 floats) older than the new frame.
            var isUpdated = oldValue.Hold.Peak <= newValue.Peak;
            //ホールド後10秒を超えている場合、ホールドを更新する
            var isHoldTimeOver = oldValue.Hold.BufferPosition + hz * 2L * 10 < newValue.BufferPosition;
            var holdBufferPosition = isUpdated || isHoldTimeOver ? newValue.BufferPosition : oldValue.Hold.BufferPosition;
            var holdPeak = isUpdated || isHoldTimeOver ? newValue.Peak : oldValue.Hold.Peak;

            // With decay, the shown peak falls at most 0.5 dB per call: old -10 and new -30 give
            // -10.5, while a rise is shown at once.
            var peakToUse = isDecayed
                ? Math.Max(newValue.Peak, oldValue.Curremt.Peak - 0.5)
                : newValue.Peak;

            return new LevelMeterValue(new LevelMeterFrameValue(newValue.BufferPosition, peakToUse, newValue.Rms), new(holdBufferPosition, holdPeak));
        }
    }
}
