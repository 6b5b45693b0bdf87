/*
 * Produces the per-frame values that drive an audio-spectrum shape. Each Update evaluates the
 * item's animated settings, opens or reuses an audio stream (a file, another scene, or the current
 * timeline) and reads either a raw waveform or FFT band averages at the current time. The
 * resulting array goes to an IAudioSpectrumSource built from the item's spectrum parameter, and
 * Output exposes that source's image. Update ends by storing every input it used, so the next call
 * can skip reading audio and reuse the cached array when nothing relevant changed. The stream and
 * the spectrum source are both registered in one DisposeCollector and released together in
 * Dispose.
 */
using NWaves.Filters;
using NWaves.Operations;
using System;
using System.Linq;
using Vortice.Direct2D1;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Audio.Items;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Project.Items.AudioSourceParameters;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Shape;
using YukkuriMovieMaker.Shape.AudioSpectrum;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    class AudioSpectrumShapeSource : IShapeSource
    {
        IGraphicsDevicesAndContext devices; AudioSpectrumShapeParameter item;
        private readonly DisposeCollector disposer;
        /// <summary>
        /// source draws the shape and audioFileSource supplies samples; Update replaces each one
        /// and registers it in disposer, which disposes both.
        /// </summary>
        private IAudioSpectrumSource source;
        private IAudioStream audioFileSource;
        /// <summary>
        /// The fields from here to isAbsolute hold the previous Update's inputs, kept only so the
        /// next call can tell whether audio must be read again.
        /// </summary>
        private bool isFirst;
        private AudioSourceType type;
        private string filePath;
        private Guid sceneId;
        private TimeSpan sceneOffset;
        private TimeSpan time;
        private int frequencyResolution;
        private int fftSize;
        private float volume;
        private double freqMin; private double freqMax;
        private double duration;
        private double waveformResolution;
        private IAudioSpectrumParameter parameter;
        private WaveformDataType dataType;
        private WaveformChannel channel;
        private bool isAbsolute;
        /// <summary>
        /// Update sets the sample rate, range, position, band count and smoothing here, then reads
        /// back FftSize, MinFrequency and MaxFrequency.
        /// </summary>
        readonly YukkuriMovieMaker.Commons.AudioSpectrum audioSpectrum;


        public AudioSpectrumShapeSource(IGraphicsDevicesAndContext devices, AudioSpectrumShapeParameter item)
        {
            this.devices = devices;
            this.item = item;
            disposer = new();
            audioSpectrum = new YukkuriMovieMaker.Commons.AudioSpectrum();
        }

        int frame;
        /// <summary>
        /// Last result, handed to the shape again unchanged when no input differs from the previous
        /// call.
        /// </summary>
        float[] bandAverages;
        /// <summary>
        /// Forwards the spectrum source's image, so it is usable only after Update has created
        /// source.
        /// </summary>
        public ID2D1Image Output => source.Output;

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            // Adding the content offset makes reads follow the trimmed start of the audio rather
            // than the item's start.
            var time = timelineItemSourceDescription.ItemPosition.Time + item.ContentOffset;
            var frame = timelineItemSourceDescription.ItemPosition.Frame;
            var length = timelineItemSourceDescription.ItemDuration.Frame;
            var fps = timelineItemSourceDescription.FPS;
            var type = item.AudioType;
            string? filePath = (item.AudioSourceParameter as FileAudioSourceParameter)?.FilePath;
            Guid sceneId = type switch
            {
                AudioSourceType.Scene when item.AudioSourceParameter is SceneAudioSourceParameter sceneParameter => sceneParameter.SceneId,
                AudioSourceType.Timeline => timelineItemSourceDescription.SceneId,
                _ => Guid.Empty,
            };
            // For a timeline source the offset is the item's start on the timeline, so reads land
            // at the matching absolute time; an item that starts at 5 s, read 2 s in, gives an
            // offset of 5 s. Other sources start from zero.
            TimeSpan sceneOffset = item.AudioSourceParameter is TimelineAudioSourceParameter ? (timelineItemSourceDescription.TimelinePosition.Time - timelineItemSourceDescription.ItemPosition.Time) : TimeSpan.Zero;
            var frequencyResolution = (int)item.FrequencyResolution.GetValue(frame, length, fps);
            // Percent values are divided by 100 and clamped to 0..1, so 150 becomes 1; volume
            // below is not clamped, so 200 gives a gain of 2.
            var freqRange = (float)Math.Clamp(item.FrequencyRange.GetValue(frame, length, fps) / 100, 0, 1);
            var freqPosition = (float)Math.Clamp(item.FrequencyPosition.GetValue(frame, length, fps) / 100, 0, 1);
            var volume = (float)item.Volume.GetValue(frame, length, fps) / 100;
            var parameter = item.AudioSpectrumParameter;
            // Smoothing is clamped to 1..10 and used as the minimum number of FFT bins per band.
            var smooth = (int)Math.Clamp(item.Smooth.GetValue(frame, length, fps), 1, 10);
            var duration = item.Duration.GetValue(frame, length, fps);
            var dataType = item.WaveformDataType;
            var waveformResolution = item.WaveformResolution.GetValue(frame, length, fps) / 100;
            var wfChannel = item.Channel;
            var isAbsolute = item.IsAbsolute;

            var isAudioChanged = false;

            // The stream is reopened only when the source kind, file path or scene id differs from
            // the stored one, and the old stream is disposed first.
            if (isFirst
                || this.type != type
                || this.filePath != filePath
                || this.sceneId != sceneId)
            {
                if (audioFileSource is not null)
                    disposer.RemoveAndDispose(ref audioFileSource);
                // Scene and Timeline both read a scene's mix, chosen by the id resolved above; any
                // other type throws.
                audioFileSource = type switch
                {
                    AudioSourceType.File => new AudioSource(filePath!, 0),
                    AudioSourceType.Scene => new Player.Audio.Items.SceneSource(timelineItemSourceDescription.Scenes.FirstOrDefault(x => x.ID == sceneId)!),
                    AudioSourceType.Timeline => new Player.Audio.Items.SceneSource(timelineItemSourceDescription.Scenes.FirstOrDefault(x => x.ID == sceneId)!),
                    _ => throw new NotImplementedException(),
                };
                if (audioFileSource is not null)
                    disposer.Collect(audioFileSource);
                // Clearing the cache and setting the flag force the recompute branch below to run.
                bandAverages = [];
                isAudioChanged = true;
            }

            // The shape source is rebuilt when it is missing or when a different spectrum
            // parameter object is assigned.
            if (isFirst || source is null || this.parameter != parameter)
            {
                if (source is not null)
                    disposer.RemoveAndDispose(ref source);
                source = item.AudioSpectrumParameter.CreateShapeSource(devices);
                if (source is not null)
                    disposer.Collect(source);
            }


            float[] result;

            // Uses 44100 Hz when no stream is open, so the band layout can still be computed.
            audioSpectrum.Frequency = audioFileSource?.Hz ?? 44100;
            audioSpectrum.FrequencyRange = freqRange;
            audioSpectrum.FrequencyPosition = freqPosition;
            audioSpectrum.BandCount = frequencyResolution;
            audioSpectrum.MinBinsPerBand = smooth;

            // Without a stream the shape gets all-zero values, one per band.
            if (audioFileSource is null)
            {
                result = new float[frequencyResolution];
            }
            else if (isFirst
                || isAudioChanged
                || this.frame != frame
                || this.fftSize != audioSpectrum.FftSize
                || this.volume != volume
                || this.frequencyResolution != frequencyResolution
                || this.freqMin != audioSpectrum.MinFrequency || this.freqMax != audioSpectrum.MaxFrequency
                || this.sceneOffset != sceneOffset
                || this.duration != duration || this.dataType != dataType || this.waveformResolution != waveformResolution || this.channel != wfChannel || isAbsolute != this.isAbsolute
                || this.time != time)
            {
                // Reached only when some input differs from the last call; range and position
                // changes show up through the derived MinFrequency and MaxFrequency.
                if (dataType == WaveformDataType.Waveform)
                {
                    // n counts interleaved floats, two per sample; rn is the number of output
                    // points and round is the count of passes summed into each. For example, 44100
                    // Hz, 0.1 s and 50% resolution give n = 8820, rn = 2205 and round = 2.
                    var n = Math.Max(2, (int)(audioFileSource.Hz * duration) * 2);
                    var rn = (int)Math.Max(1, n / 2 * waveformResolution);
                    var round = (n / rn) / 2;

                    float[] buffer = new float[n];
                    // Seeks 0.1 s early, then reads and discards those 0.1 s (two values per
                    // sample) before filling buffer.
                    audioFileSource.Seek(sceneOffset + time - TimeSpan.FromSeconds(0.1));
                    float[] a = new float[audioFileSource.Hz / 10 * 2];
                    audioFileSource.Read(a, 0, a.Length);
                    audioFileSource.Read(buffer, 0, buffer.Length);

                    float[] values = new float[rn];
                    for (int i = 0; i < values.Length; i++)
                    {
                        for (int j = 0; j < round; j++)
                        {
                            // ri maps an output index to an offset in the interleaved buffer, so
                            // with resolution 0.5, i = 3 gives 12. The float after it is read as
                            // the right channel.
                            var ri = (int)(i * 2 / waveformResolution);
                            var b = wfChannel switch
                            {
                                WaveformChannel.Left => buffer[ri],
                                WaveformChannel.Right => buffer[ri + 1],
                                WaveformChannel.Both => (buffer[ri] + buffer[ri + 1]) / 2,
                                _ => throw new NotImplementedException(),
                            };
                            var c = b;
                            if (isAbsolute)
                                c = Math.Abs(c);
                            values[i] += c * volume;
                        }
                        // Dividing the sum by round gives the mean over the passes.
                        values[i] /= round;
                    }

                    result = values;
                }
                else
                {
                    // Starting FftSize samples before the current time makes the analysis window
                    // end at it; the buffer is twice FftSize because samples come in interleaved
                    // pairs.
                    audioFileSource.Seek(sceneOffset + time - TimeSpan.FromSeconds((double)audioSpectrum.FftSize / audioFileSource.Hz));
                    float[] buffer = new float[audioSpectrum.FftSize * 2];
                    audioFileSource.Read(buffer, 0, buffer.Length);

                    result = audioSpectrum.ComputeBandAverages(buffer);

                    // A new compressor is made on each call, with threshold -5 and ratio 1.5, and
                    // runs over the band values in order as if they were samples; each output is
                    // then clamped to 0..1.
                    var dp = new DynamicsProcessor(NWaves.Operations.DynamicsMode.Compressor, audioFileSource.Hz, -5f, 1.5f, 0, 0, 0, -120);
                    for (int i = 0; i < result.Length; ++i)
                    {
                        result[i] = Math.Clamp(dp.Process(result[i] * volume), 0f, 1f);
                    }
                }
            }
            else
            {
                result = bandAverages;
            }
            // The shape source is updated on every call, whether the values are fresh or cached.
            source.Update(timelineItemSourceDescription, result);

            this.isFirst = false;
            this.frame = frame;
            this.type = type;
            this.filePath = filePath;
            this.sceneId = sceneId;
            this.sceneOffset = sceneOffset;
            this.time = time;
            this.frequencyResolution = frequencyResolution;
            this.freqMin = audioSpectrum.MinFrequency;
            this.freqMax = audioSpectrum.MaxFrequency;
            this.fftSize = audioSpectrum.FftSize;
            this.bandAverages = result;
            this.volume = volume;
            this.parameter = parameter;
            this.duration = duration;
            this.dataType = dataType;
            this.waveformResolution = waveformResolution;
            this.channel = wfChannel;
            this.isAbsolute = isAbsolute;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Disposes the stream and the spectrum source through the collector; the flag makes
        /// repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer.Dispose();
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
