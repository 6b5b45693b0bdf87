/*
 * Plays 32-bit float stereo audio through the Media Foundation audio renderer by writing
 * timestamped samples to a sink writer bound to that renderer's media sink. The constructor picks
 * the renderer's float format, adopts its sample rate and starts the presentation clock at the
 * given start time. Callers then poll CanWrite and push interleaved buffers with WriteBuffer,
 * which advances writtenSampleTime. Position reads the clock, while Volume and PlaybackRate drive
 * the volume and rate services taken from the sink. COM objects are registered with a
 * DisposeCollector and released in a fixed order on Dispose.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Linq;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio
{
    internal partial class MediaFoundationStreamingAudioRender : IAudioRenderer
    {
        /// <summary>
        /// Holds the last value read from the clock, so Position still returns it while clock is
        /// null.
        /// </summary>
        private TimeSpan position;

        public TimeSpan Position
        {
            get
            {
                if (clock != null)
                {
                    // The clock reports time in 100-nanosecond units, which match TimeSpan ticks
                    // directly.
                    position = TimeSpan.FromTicks(clock.Time);
                }
                return position;
            }
        }

        private double volume = 100.0;

        public double Volume
        {
            get => volume;
            set
            {
                if (volume == value) return;
                volume = value;
                if (volumeController is not null)
                {
                    // Volume is kept on a 0–100 scale and mapped to 0.0–1.0 here, so 50 becomes
                    // 0.5. Without a volume service the value is stored but has no audible effect.
                    volumeController.MasterVolume = (float)(volume / 100);
                }
            }
        }

        /// <summary>
        /// Expressed in percent, so 100 is normal speed. It starts at 0, so the first assignment of
        /// any nonzero value reaches the rate controller.
        /// </summary>
        private double playbackRate;

        public double PlaybackRate
        {
            get => playbackRate;
            set
            {
                if (playbackRate == value) return;
                playbackRate = value;
                // The clock is stopped around the rate change and restarted at writtenSampleTime,
                // the end of the audio written so far, rather than at its previous time. A value
                // of 150 becomes a rate of 1.5.
                clock.Stop();
                rateController.SetRate(false, (float)(value / 100));
                clock.Start(writtenSampleTime.Ticks);
            }
        }

        public int Ch { get; } = 2;
        private int BitDepth { get; } = 32;
        public int Hz { get; }

        public int BufferCounts { get; set; } = 10;

        private readonly DisposeCollector disposer = new DisposeCollector();
        private IMFMediaSink mediaSink;
        private IMFStreamSink streamSink;
        private IMFSinkWriter sinkWriter;
        private IMFRateControl rateController;
        private IMFSimpleAudioVolume volumeController;
        private IMFPresentationClock clock;

        public MediaFoundationStreamingAudioRender(TimeSpan from)
        {
            writtenSampleTime = from;

            // Creating the renderer and negotiating formats is tried up to three times. Each
            // failure releases whatever was created in that attempt, and the third failure
            // rethrows.
            const int RetryCount = 3;
            for (int i = 0; i < RetryCount; i++)
            {
                try
                {
                    mediaSink = MediaFactory.MFCreateAudioRenderer(null);
                    disposer.Collect(mediaSink);
                    streamSink = mediaSink.GetStreamSinkByIndex(0);
                    disposer.Collect(streamSink);

                    using (IMFMediaTypeHandler mediaTypeHandler = streamSink.MediaTypeHandler)
                    {
                        var count = mediaTypeHandler.MediaTypeCount;
                        for (int j = 0; j < count; j++)
                        {
                            using var mediaType = mediaTypeHandler.GetMediaTypeByIndex(j);
                            // The first uncompressed float type the renderer offers becomes its
                            // current type, and that type's sample rate becomes Hz for everything
                            // written later.
                            if (mediaType.IsCompressedFormat) continue;

                            var subtype = mediaType.Get(MediaTypeAttributeKeys.Subtype);
                            if (subtype == AudioFormatGuids.Float)
                            {
                                mediaTypeHandler.CurrentMediaType = mediaType;
                                Hz = mediaType.Get(MediaTypeAttributeKeys.AudioSamplesPerSecond);
                                break;
                            }
                        }
                    }

                    sinkWriter = MediaFactory.MFCreateSinkWriterFromMediaSink(mediaSink);
                    disposer.Collect(sinkWriter);

                    using (var inputMediaType = MediaFactory.MFCreateMediaType())
                    {
                        inputMediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
                        inputMediaType.Set(MediaTypeAttributeKeys.Subtype, AudioFormatGuids.Float);
                        inputMediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, Hz);
                        inputMediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, BitDepth);
                        inputMediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, Ch);
                        // One frame is 4 bytes × 2 channels = 8 bytes. At 48000 Hz the average
                        // comes to 384000 bytes per second.
                        inputMediaType.Set(MediaTypeAttributeKeys.AudioBlockAlignment, BitDepth / 8 * Ch);
                        inputMediaType.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, BitDepth / 8 * Ch * Hz);
                        sinkWriter.SetInputMediaType(0, inputMediaType);
                    }
                    break;
                }
                catch (Exception)
                {
                    if (sinkWriter is not null) disposer.RemoveAndDispose(ref sinkWriter!);
                    if (streamSink is not null) disposer.RemoveAndDispose(ref streamSink!);
                    if (mediaSink is not null) disposer.RemoveAndDispose(ref mediaSink!);

                    if (i == RetryCount - 1)
                    {
                        throw;
                    }
                }
            }

            // Writing begins only after a successful attempt. The clock starts at from, the same
            // time the first sample is stamped with, so written audio lines up with the clock.
            sinkWriter.BeginWriting();

            clock = mediaSink.PresentationClock;
            disposer.Collect(clock);
            clock.Start(from.Ticks);

            // This second clock reference is used only to query the rate control interface and is
            // released by the using block. The rate controller itself is collected separately.
            using (var controller = mediaSink.PresentationClock)
            {
                rateController = controller.QueryInterface<IMFRateControl>();
            }
            disposer.Collect(rateController);

            // The volume service may be absent. In that case volumeController stays null and the
            // Volume setter only stores the value.
            MediaFactory.MFGetService(mediaSink, MediaServiceKeys.PolicyVolume, typeof(IMFSimpleAudioVolume).GUID, out nint simpleAudioVolume);
            if (simpleAudioVolume != IntPtr.Zero)
            {
                volumeController = new IMFSimpleAudioVolume(simpleAudioVolume);
                disposer.Collect(volumeController);
            }
        }

        /// <summary>
        /// Order matters here: stop the clock, release the controllers, flush pending samples
        /// before releasing the writer, and shut down the media sink before releasing it, with the
        /// clock released last.
        /// </summary>
        private void CloseDevices()
        {
            clock.Stop();
            if (volumeController is not null)
            {
                disposer.RemoveAndDispose(ref volumeController!);
            }
            disposer.RemoveAndDispose(ref rateController!);
            sinkWriter.Flush(0);
            disposer.RemoveAndDispose(ref sinkWriter!);
            disposer.RemoveAndDispose(ref streamSink!);
            mediaSink.Shutdown();
            disposer.RemoveAndDispose(ref mediaSink!);
            disposer.RemoveAndDispose(ref clock!);
        }

        /// <summary>
        /// End time of all audio written so far. It starts at the constructor's from time.
        /// </summary>
        private TimeSpan writtenSampleTime;

        public bool CanWrite()
        {
            // 10,000,000 ticks is one second, so writing is allowed while the queue is less than a
            // second ahead of the clock. With the clock at 2.0 s, 2.9 s written gives true and 3.0
            // s gives false.
            return clock.Time + 10000000 > writtenSampleTime.Ticks;
        }

        public unsafe void WriteBuffer(float[] buffer)
        {
            // Each float sample takes 4 bytes.
            int bufferSize = buffer.Length * 4;
            using var sample = MediaFactory.MFCreateSample();

            using (IMFMediaBuffer mediaBuffer = MediaFactory.MFCreateMemoryBuffer(bufferSize))
            {
                // Lock exposes the buffer memory. CurrentLength must be set after the copy so the
                // sink reads those bytes, and Unlock runs even if the copy throws.
                mediaBuffer.Lock(out nint dataPointerLock, out _, out _);
                try
                {
                    var bufferAsSpan = new Span<float>(buffer);
                    var destSpan = new Span<float>(dataPointerLock.ToPointer(), buffer.Length);
                    bufferAsSpan.CopyTo(destSpan);
                    mediaBuffer.CurrentLength = bufferSize;
                }
                finally
                {
                    mediaBuffer.Unlock();
                }
                sample.AddBuffer(mediaBuffer);
            }

            // Duration in ticks for interleaved stereo: 960 floats / 2 = 480 frames, × 10,000,000
            // / 48000 = 100,000 ticks (10 ms). Multiplying before dividing keeps precision.
            var duration = buffer.Length / Ch * 10000000L / Hz;
            // Each sample is stamped with the current end time, and the end then advances, so
            // consecutive buffers play back to back.
            sample.SampleTime = writtenSampleTime.Ticks;
            sample.SampleDuration = duration;
            writtenSampleTime += TimeSpan.FromTicks(duration);
            sinkWriter.WriteSample(0, sample);

        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Devices are released only when disposing, and the flag makes a second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CloseDevices();
                    disposer.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
