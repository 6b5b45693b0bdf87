/*
 * Feeds timeline audio to NAudio as 32-bit float stereo and passes the same audio through a level
 * meter. Read pulls the timeline in windows of Hz × 2 values into a ring buffer of two windows.
 * Each window is metered as it is filled when either meter is enabled in the settings, and then
 * data is copied from the ring into the caller's buffer. Seek resets the source, the meter and the
 * ring together.
 */
using NAudio.Wave;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Audio
{
    internal class TimelineSourceSampleProviderWithLevelMeter : ISampleProvider, IDisposable
    {
        private readonly TimelineSource source;
        /// <summary>
        /// This is a ring of two windows, where bufferIndex is the read head and bufferLength is
        /// the number of values not yet copied out.
        /// </summary>
        private float[] levelMeterBuffer;
        private int bufferIndex;
        private int bufferLength;
        private int windowSize;
        private bool isEndOfStream;

        private static bool IsLevelMeterEnabled => YukkuriMovieMaker.Plugin.SettingsBase<YMMSettings>.Default.LoudnessMeterSettings.IsEnabled
            || YukkuriMovieMaker.Plugin.SettingsBase<YMMSettings>.Default.PeakMeterSettings.IsEnabled;

        public WaveFormat WaveFormat => WaveFormat.CreateIeeeFloatWaveFormat(source.Hz, 2);

        public SoundLevelMeter LevelMeter { get; }

        public event EventHandler<TimelinePlayerExceptionThrownEventArgs>? ExceptionThrown;

        public TimelineSourceSampleProviderWithLevelMeter(Timeline timeline, Scenes scenes, SoundLevelMeter levelMeter)
        {
            source = new TimelineSource(new Scene(timeline, scenes, []));
            LevelMeter = levelMeter;
            levelMeterBuffer = new float[source.Hz * 2 * 2];
            bufferIndex = 0;
            bufferLength = 0;
            windowSize = source.Hz * 2;
        }

        public int Read(Span<float> buffer)
        {
            try
            {
                buffer.Clear();
                // More than one window stays buffered. Copying moves the head forward and the
                // length back by the same amount, so the write position head + length stays a
                // multiple of windowSize and each window fits without wrapping.
                while (bufferLength <= windowSize)
                {
                    int start = (bufferIndex + bufferLength) % levelMeterBuffer.Length;
                    int writeCount = 0;
                    if (!isEndOfStream)
                    {
                        Array.Clear(levelMeterBuffer, (bufferIndex + bufferLength) % levelMeterBuffer.Length, windowSize);
                        writeCount = source.Read(levelMeterBuffer, start, windowSize);
                    }
                    // After the end, every later window is silence, so reads keep returning data.
                    if (writeCount != windowSize)
                    {
                        isEndOfStream = true;
                        Array.Clear(levelMeterBuffer, start + writeCount, windowSize - writeCount);
                    }
                    bufferLength += windowSize;
                    if (IsLevelMeterEnabled)
                    {
                        // The meter sees audio when it is buffered, which is ahead of when it is
                        // handed out.
                        LevelMeter.Process(levelMeterBuffer[start..(start + windowSize)]);
                    }
                }

                int totalCopy = Math.Min(buffer.Length, bufferLength);
                int copied = 0;
                while (copied < totalCopy)
                {
                    // Each copy goes at most up to the end of the array, and then the head wraps
                    // to the start.
                    int segment = Math.Min(totalCopy - copied, levelMeterBuffer.Length - bufferIndex);
                    if (segment == 0)
                    {
                        break;
                    }
                    levelMeterBuffer.AsSpan(bufferIndex, segment).CopyTo(buffer.Slice(copied));
                    copied += segment;
                    bufferIndex = (bufferIndex + segment) % levelMeterBuffer.Length;
                    bufferLength -= segment;
                }
                return copied;
            }
            catch (Exception e)
            {
                // Errors are reported through the event, and the read returns 0 instead of
                // throwing on the audio thread.
                ExceptionThrown?.Invoke(this, new TimelinePlayerExceptionThrownEventArgs(TimelinePlayerExceptionThrownEventArgs.SourceThread.Audio, e));
                return 0;
            }
        }

        public void Seek(TimeSpan position)
        {
            source.Seek(position);
            LevelMeter.Seek(position, source.Hz);
            // The ring is reallocated only if the source rate changed; otherwise it is zeroed.
            if (levelMeterBuffer.Length != source.Hz * 2 * 2)
            {
                levelMeterBuffer = new float[source.Hz * 2 * 2];
            }
            else
            {
                Array.Clear(levelMeterBuffer);
            }
            bufferIndex = 0;
            bufferLength = 0;
            windowSize = source.Hz * 2;
            isEndOfStream = false;
        }

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the timeline source is disposed, not the meter that was passed in.
                source.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
