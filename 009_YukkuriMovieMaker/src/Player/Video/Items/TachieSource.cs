/*
 * Drives a character portrait plugin source one frame at a time, lip-syncing it to a voice.
 * Callers set ActiveVoice and ActiveFaces before each Update. On the first Update, or when the
 * character's portrait type changes, Update rebuilds the plugin source and its output. When the
 * active voice changes by reference or file path, it rebuilds an audio source for that voice.
 * Mouth volume comes from the RMS of voice samples around the current frame, and the vowel comes
 * from the voice's lip-sync segments. Both are passed on with the face items to the source, either
 * through ITachieSource2 or through the older Update signature. Afterwards the output's bounds are
 * measured, so that a nearly empty image produces no outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice;
using YukkuriMovieMaker.Voice.CustomVoice;

namespace YukkuriMovieMaker.Player.Video.Items
{
    internal class TachieSource : ISource
    {
        private string? voiceFilePath;
        private Audio.EffectedItemSource? voiceSource;
        private VoiceItem? readingVoice;

        private readonly DisposeCollector disposer = new();

        ISourceOutput? output = null;
        readonly TachieItem? item;
        readonly int fps;

        ITachieSource? source;
        /// <summary>
        /// Set when a new voice source is built. It makes GetVolume skip its cache even if the
        /// frame number repeats.
        /// </summary>
        private bool isVoiceSourceChanged;
        private Type? tachieType;
        private readonly IGraphicsDevicesAndContext devices;
        private readonly DrawingEffect drawingEffect;
        private bool isEmptyOutput;

        public VoiceItem? ActiveVoice { get; set; }
        public IEnumerable<IFaceItem> ActiveFaces { get; set; }

        public IEnumerable<VideoController> Controllers => Array.Empty<VideoController>();
        /// <summary>
        /// Reports no outputs when there is no source or when the last measured image was under 2
        /// units on its longest edge.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs => !isEmptyOutput && output is not null ? [.. new[] { output }] : [.. Array.Empty<ISourceOutput>()];
        private bool isFirstUpdate = true;

        public TachieSource(IGraphicsDevices devices, TachieItem item, int fps)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            this.item = item;
            this.fps = fps;

            drawingEffect = new DrawingEffect(this.devices);
            disposer.Collect(drawingEffect);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            // The isFirstUpdate flag makes the first call create a source even when the portrait
            // type is null. Null would otherwise compare equal to the initial tachieType.
            if (isFirstUpdate || tachieType != item?.Character?.TachieType)
            {
                isFirstUpdate = false;

                if (source is not null)
                {
                    disposer.RemoveAndDispose(ref source);
                }
                if (output is not null)
                {
                    disposer.RemoveAndDispose(ref output);
                }
                tachieType = item?.Character?.TachieType;
                // The factory may return null. In that case source stays null and no SourceOutput
                // is created.
                source = TachieSourceFactory.CreateSource(devices, tachieType);
                if (source is not null)
                {
                    disposer.Collect(source);
                    output = new SourceOutput(source.Output, drawingEffect);
                }

                disposer.Collect(output);
            }

            // Both the file path and the object reference are compared, so a regenerated file on
            // the same voice item, or a different item with the same file, each rebuild the audio
            // source.
            if (ActiveVoice?.FilePath != voiceFilePath || !ReferenceEquals(readingVoice, ActiveVoice))
            {
                if (voiceSource is not null)
                {
                    disposer.RemoveAndDispose(ref voiceSource);
                }
                voiceFilePath = ActiveVoice?.FilePath;
                readingVoice = ActiveVoice;
                isVoiceSourceChanged = true;
                if (readingVoice is not null)
                {
                    // The audio source needs a Scene. A standalone 1920x1080, 60 fps, 48000 Hz
                    // timeline is built here only to host this voice.
                    Timeline timeline = new(string.Empty, 1920, 1080, 60, 48000, new TimelineVerticalLine(), null);
                    Scenes scenes = new();
                    scenes.AddScene(timeline);
                    Scene scene = new(timeline, scenes, []);

                    voiceSource = new Audio.EffectedItemSource(readingVoice, scene, 48000, desc.FPS, SettingsBase<YMMSettings>.Default.GetVoiceUpsamplingMode(), true, true, true);
                    disposer.Collect(voiceSource);
                    // Starts reading at the beginning. GetVolume seeks from here as needed.
                    voiceSource.Seek(0);
                }
            }

            // Frame positions are made relative to the voice item's start. A volume of -1 means
            // there is no voice.
            double volume = readingVoice is null ? -1 : GetVolume(desc.TimelinePosition.Frame - readingVoice.Frame, item!.Character!.MouseSmooth);

            if (source is ITachieSource2 tachie2)
            {
                List<TachieFaceDescription> actives = ActiveFaces
                    .Where(x => x is not null)
                    .Select(item =>
                    {
                        // Each face's position and duration are measured from that face item's own
                        // start frame.
                        FrameTime itemPosition = new(desc.TimelinePosition.Frame - item.Frame, desc.FPS);
                        FrameTime itemDuration = new(item.Length, desc.FPS);
                        return new TachieFaceDescription(itemPosition, itemDuration, item.Layer, item.TachieFaceParameter);
                    }).ToList();
                TachieDescription tachieDescription = new(item?.Character?.TachieCharacterParameter, item?.TachieItemParameter, actives);
                var (hasVowels, vowel) = readingVoice is null ? (false, null) : GetVowel(readingVoice, desc.TimelinePosition.Frame - readingVoice.Frame);
                TachieSourceDescription tachieSourceDescription = new(desc, tachieDescription, volume, hasVowels, vowel);
                tachie2.Update(tachieSourceDescription);
            }
            else
            {
                // The older interface takes only one face, so only the first active face is used.
                // Position and duration are zero when there are no faces.
                var currentFace = ActiveFaces.FirstOrDefault();
                var itemPosition = currentFace is null ? TimeSpan.Zero : new FrameTime(desc.TimelinePosition.Frame - currentFace.Frame, desc.FPS).Time;
                var itemDuration = currentFace is null ? TimeSpan.Zero : new FrameTime(currentFace.Length, desc.FPS).Time;
                var siblingDuration = Commons.FrameTime.FrameToTime(item!.Length, fps);

                source?.Update(desc.ItemPosition.Time, siblingDuration, itemPosition, itemDuration, item.Character.TachieCharacterParameter, item.TachieItemParameter, currentFace?.TachieFaceParameter, volume);
            }

            if (source is not null)
            {
                var bounds = ((ID2D1DeviceContext)devices.DeviceContext).GetImageLocalBounds(source.Output);
                float longestEdge = Math.Max(bounds.Right - bounds.Left, bounds.Bottom - bounds.Top);
                // A longest edge under 2 marks the output as empty, which hides it through Outputs
                // until a later Update measures a larger image.
                isEmptyOutput = longestEdge < 2;
            }
        }

        /// <summary>
        /// The vowel the voice speaks at the frame (relative to the voice item), from the lip sync
        /// data its speaker gave; hasVowels is false when it gave none.
        /// </summary>
        private (bool hasVowels, MouthShape? vowel) GetVowel(VoiceItem voice, int frame)
        {
            // Lip-sync data comes only from these three pronounce types. Any other type leaves
            // frames null.
            var frames = voice.Pronounce switch
            {
                AIVOICEPVoicePronounce x => x.LipSyncFrames,
                CeVIOAIVoicePronounce x => x.LipSyncFrames,
                CustomVoicePronounce x => x.LipSyncFrames,
                _ => null,
            };
            if (frames is null || frames.Length == 0)
                return (false, null);
            // Maps the frame to a time in the voice content, scaled by PlaybackRate as a
            // percentage. For example, at 30 fps frame 30 is 1 s. At a rate of 100 that stays 1 s,
            // and ContentOffset is then added.
            var time = voice.ContentOffset + Commons.FrameTime.FrameToTime(frame, fps) * (voice.PlaybackRate / 100);
            // Takes the first segment whose half-open range contains the time. In a gap, or for an
            // unlisted vowel, hasVowels is still true but vowel is null.
            return (true, frames.FirstOrDefault(x => x.Start <= time && time < x.End)?.Vowel switch
            {
                "a" => MouthShape.A,
                "i" => MouthShape.I,
                "u" => MouthShape.U,
                "e" => MouthShape.E,
                "o" => MouthShape.O,
                _ => null,
            });
        }

        /// <summary>
        /// The frame of the last computed volume. It starts at -1 so the first call always
        /// computes.
        /// </summary>
        private int cachedVolumeFrame = -1;
        private double cachedVolume;
        private double GetVolume(int frame, int smooth)
        {
            if (voiceSource is null)
            {
                return -1;
            }

            if (cachedVolumeFrame == frame && !isVoiceSourceChanged)
            {
                return cachedVolume;
            }

            // The window starts (smooth+1)/2 frames before the frame and spans smooth frames, with
            // a factor of 2 applied to both. For example, with Hz 48000, fps 60, smooth 5 and
            // frame 100: position = 48000*97/60*2 = 155200 and length = 48000*5/60*2 = 8000.
            // Integer arithmetic multiplies before it divides.
            int currentPosition = voiceSource.Hz * (frame - ((smooth + 1) / 2)) / fps * 2;
            int currentLength = voiceSource.Hz * smooth / fps * 2;

            // Seeking only on a mismatch lets consecutive reads continue without repositioning.
            if (voiceSource.Position != currentPosition)
            {
                voiceSource.Seek(currentPosition);
            }

            float[] buffer = new float[currentLength];
            int length;
            try
            {
                length = voiceSource.Read(buffer, 0, currentLength);
            }
            catch (Exception ex)
            {
                // Rethrows with the read parameters attached to help trace failed reads.
                throw new Exception(Resources.Localization.Texts.GetKuchipakuFailedMessage + "\r\n" +
                    $"bufferLength: {buffer.Length}, " +
                    $"currentLength: {currentLength}," +
                    $"currentPosition: {currentPosition}, " +
                    $"hz: {voiceSource.Hz}, " +
                    $"fps: {fps}," +
                    $"frame: {frame}, " +
                    $"duration: {voiceSource.Duration}," +
                    $"position: {voiceSource.Position}", ex);
            }

            float peek = 0;
            for (int i = 0; i < length; i++)
            {
                peek += buffer[i] * buffer[i];
            }
            // The sum is divided by the full buffer length rather than the count read, so a short
            // read near the end of the audio lowers the volume.
            peek = MathF.Sqrt(peek / buffer.Length);
            cachedVolume = peek;
            cachedVolumeFrame = frame;

            // Clearing the flag lets a repeat call for the same frame return the cached value.
            isVoiceSourceChanged = false;

            return cachedVolume;
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // All collected resources are released here: the device context, the effect, the
                // plugin source, the output and the voice source.
                disposer?.DisposeAndClear();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
