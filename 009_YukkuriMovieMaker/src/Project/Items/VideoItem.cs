/*
 * Represents a timeline item that plays a video file's picture and one of its audio tracks, with
 * volume, pan, echo, playback rate, looping and a chain of audio effects. The file's duration is
 * probed lazily and cached against the path it was read for. ContentLength and ContentSeparations
 * are derived from that cache together with offset, rate, looping and echo. Setters raise change
 * notifications for the derived properties so those values are re-read after an edit. The item
 * also builds playback sources and exo output, reports and rewrites file references (including
 * those held by audio effects), and brackets audio-effect edits between BeginEdit and
 * EndEditAsync.
 */
using NAudio.Wave;
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Audio.Items;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    [Item("VideoItemName", "pack://application:,,,/Resources/Icons.xaml", "Video")]
    public class VideoItem : VisualItem, IAudioItem
    {
        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemVolumeName), Description = nameof(Texts.VideoItemVolumeDesc), Order = 210, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Volume { get; } = new Animation(50, 0, 10000);
        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemPanName), Description = nameof(Texts.VideoItemPanDesc), Order = 220, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100);

        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.VideoItemIsWaveformEnabledName), Description = nameof(Texts.VideoItemIsWaveformEnabledDesc), Order = 5, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsWaveformEnabled
        {
            get => isWaveformEnabled;
            set => Set(ref isWaveformEnabled, value);
        }
        private bool isWaveformEnabled = false;

        [Display(GroupName = nameof(Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Texts))]
        [ItemEditor.PropertyEditors.SetToDefaultItemCommandButton]
        [Newtonsoft.Json.JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object? SetToDefaultDummy { get; }

        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemFilePathName), Description = nameof(Texts.VideoItemFilePathDesc), Order = 200, ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Video, ShowThumbnail = true)]
        public string FilePath
        {
            get => filePath;
            // Label, Description, ContentLength and ContentSeparations are all computed from the
            // path, so each is notified. ContentLength then re-probes because the new path no
            // longer matches contentLengthFilePath.
            set => Set(ref filePath, value, nameof(Label), nameof(Description), nameof(ContentLength), nameof(ContentSeparations));
        }
        private string filePath = "";

        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemAudioTrackIndexName), Description = nameof(Texts.VideoItemAudioTrackIndexDesc), Order = 207, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "", 0, 3)]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public int AudioTrackIndex
        {
            get => audioTrackIndex;
            // The slider only spans 0 to 3, but the range allows larger typed values. The index is
            // passed unchanged to the playback audio source and to the exo audio source.
            set => Set(ref audioTrackIndex, value);
        }
        private int audioTrackIndex = 0;


        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemPlaybackRateName), Description = nameof(Texts.VideoItemPlaybackRateDesc), Order = 230, ResourceType = typeof(Texts))]
        [Range(-100000.0, 100000.0)]
        [DefaultValue(100)]
        [TextBoxSlider("F1", "%", -400, 400)]
        public override double PlaybackRate { get => base.PlaybackRate; set => base.PlaybackRate = value; }

        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemContentOffsetName), Description = nameof(Texts.VideoItemContentOffsetDesc), Order = 235, ResourceType = typeof(Texts))]
        [TimeSpanRange]
        [TimeSpanDefaultValue]
        [TimeSpanEditor]
        public override TimeSpan ContentOffset { get => base.ContentOffset; set => base.ContentOffset = value; }

        [Display(GroupName = nameof(Texts.VideoGroupName), Name = nameof(Texts.VideoItemIsLoopedName), Description = nameof(Texts.VideoItemIsLoopedDesc), Order = 240, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsLooped
        {
            get => isLooped;
            // Looping changes only the separations, because ContentLength is the file duration
            // plus echo and does not depend on the repeat count.
            set => Set(ref isLooped, value, nameof(ContentSeparations));
        }
        private bool isLooped = false;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VideoItemEchoIsEnabledName), Description = nameof(Texts.VideoItemEchoIsEnabledDesc), Order = 250, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EchoIsEnabled
        {
            get => echoIsEnabled;
            // Echo adds a tail to both the content length and the final separation, so both are
            // notified.
            set => Set(ref echoIsEnabled, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        private bool echoIsEnabled;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VideoItemEchoIntervalName), Description = nameof(Texts.VideoItemEchoIntervalDesc), Order = 250, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0.0, 2)]
        [DefaultValue(0.1)]
        public double EchoInterval
        {
            get => echoInterval;
            set => Set(ref echoInterval, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        private double echoInterval = 0.1;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VideoItemEchoAttenuationName), Description = nameof(Texts.VideoItemEchoAttenuationDesc), Order = 250, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "％", 0, 90)]
        [Range(0.0, 90)]
        [DefaultValue(40.0)]
        public double EchoAttenuation
        {
            get => echoAttenuation;
            set => Set(ref echoAttenuation, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        private double echoAttenuation = 40;

        [Display(GroupName = nameof(Texts.AudioEffectGroupName), Order = 1000, ResourceType = typeof(Texts))]
        [AudioEffectSelector]
        public ImmutableList<IAudioEffect> AudioEffects
        {
            get => audioEffects;
            // The list is immutable, so effects are changed by assigning a new list, and that
            // assignment raises the notification.
            set => Set(ref audioEffects, value);
        }
        private ImmutableList<IAudioEffect> audioEffects = [];

        public VideoItem()
        {
            // The weak event manager lets the shared settings object notify this item without
            // keeping it alive. The guard skips the subscription when no settings instance exists.
            if (ItemSettings.Default is not null)
            {
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(ItemSettings.Default.ItemColors.VideoItem));
            }
        }

        private void OnItemColorChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The color lives in shared settings rather than in this item, so a settings change is
            // forwarded as a change of ItemColor.
            OnPropertyChanged(nameof(ItemColor));
        }

        public VideoItem(string file)
            : this()
        {
            FilePath = file;
        }

        /// <summary>
        /// For example, "C:\clips\a.mp4" gives "a.mp4" followed by the base label. An empty path
        /// falls back to the localized item name.
        /// </summary>
        public override string Label => (string.IsNullOrEmpty(FilePath) ? Texts.VideoItemName : Path.GetFileName(FilePath)) + base.Label;

        public override Color ItemColor
        {
            get => ItemSettings.Default.ItemColors.VideoItem;
            // Writing the color changes the shared setting, so every video item sees the new color
            // through its subscription.
            set => Set(() => ItemSettings.Default.ItemColors.VideoItem, value);
        }
        public override string Description => Texts.VideoItemName + " / " + FilePath + base.Description;

        public override TimeSpan ContentLength
        {
            get
            {
                // Probing happens only when the path differs from the one last probed. A fresh
                // item has both strings empty, so an empty path is never probed and keeps a length
                // of zero. The graphics devices and source exist only for this read and are
                // disposed right after.
                if (contentLengthFilePath != FilePath)
                {
                    using var g = new GraphicsDevices();
                    using var source = VideoFileSourceFactory.Create(g, FilePath);
                    // A file that cannot be opened yields a null source and therefore a zero
                    // length.
                    contentLength = source?.Duration ?? TimeSpan.Zero;
                    contentLengthFilePath = FilePath;
                    OnPropertyChanged(nameof(OriginalContentLength));
                }
                // A zero length stays zero even with echo on, so unreadable files never gain an
                // echo tail.
                return contentLength == TimeSpan.Zero ? TimeSpan.Zero : contentLength + (EchoIsEnabled ? GetEchoLength() : TimeSpan.Zero);
            }
        }
        /// <summary>
        /// This is the raw file duration without the echo tail. It reads the cache and does not
        /// trigger a probe.
        /// </summary>
        public override TimeSpan OriginalContentLength => contentLength;
        private TimeSpan contentLength = TimeSpan.Zero;
        private string contentLengthFilePath = "";

        public override IEnumerable<TimeSpan> ContentSeparations
        {
            get
            {
                if (ContentLength == TimeSpan.Zero) yield break;
                // A non-positive rate yields no separations, which also avoids dividing by zero or
                // a negative rate below.
                if (PlaybackRate <= 0) yield break;
                TimeSpan length = TimeSpan.Zero;
                // With looping the sequence is effectively endless, so callers must stop
                // enumerating on their own.
                var repeatCount = IsLooped ? int.MaxValue : 1;
                if (contentLength > TimeSpan.Zero)
                {
                    for (int i = 0; i < repeatCount; i++)
                    {
                        // Each separation is the end of repeat i on the timeline. With a 10 s
                        // file, 2 s offset and rate 200: (10−2)/200×100 = 4 s, then (20−2)/200×100
                        // = 9 s.
                        length = ((contentLength * (i + 1)) - ContentOffset) / PlaybackRate * 100;

                        yield return length;
                    }
                }
                // GetEchoLength already multiplies by rate/100, so the two rate factors cancel
                // here. For example, a 0.5 s tail at rate 200 becomes 1 s, then 0.5 s. The tail is
                // added after the last repeat.
                var echo = GetEchoLength() / PlaybackRate * 100;
                if (EchoIsEnabled && echo > TimeSpan.Zero)
                {
                    length += echo;
                    yield return length;
                }
            }
        }

        private TimeSpan GetEchoLength()
        {
            // Builds an echo effect from the current settings only to read its extra duration.
            // Attenuation is converted from percent to a fraction, e.g. 40 becomes 0.4, and the
            // result is scaled by rate/100.
            return TimeSpan.FromSeconds(new EchoEffect(TimeSpan.FromSeconds(EchoInterval), EchoAttenuation / 100).AdditionalDuration.TotalSeconds * (PlaybackRate / 100));
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            return new VideoSource(devices, this);
        }

        public AudioStreamBase CreateAudioSource(Scene scene)
        {
            // Reads the backing fields directly, so the source uses the path and track index
            // current at creation time.
            return new AudioSource(filePath, audioTrackIndex);
        }

        /// <summary>
        /// Emits the video object's exo items first, then the audio object's items if an audio
        /// source can be opened for the file and track.
        /// </summary>
        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            IEnumerable<string> GetDrawingExoFilters(int keyFrameIndex)
            {
                return ItemEx.GetDrawingExoFilters(this, keyFrameIndex, outputDescription);
            }
            IEnumerable<string> GetAudioExoFilters(int keyFrameIndex)
            {
                return ItemEx.GetAudioExoFilters(this, keyFrameIndex, outputDescription);
            }

            {
                using var g = new GraphicsDevices();
                // The source is opened only to turn ContentOffset into a frame index. When fixed
                // FPS is enabled, the index is computed at 60 fps from time instead. Either way it
                // is made 1-based with +1, and it falls back to 1 if the file can't be opened.
                using var source = VideoFileSourceFactory.Create(g, FilePath);
                foreach (var item in ItemEx.CreateExoItems(
                    this,
                    keyFrameIndex => [
                        $"_name=動画ファイル\r\n" +
                        $"再生位置={(SettingsBase<YMMSettings>.Default.IsFixedFpsEnabled ? Commons.FrameTime.TimeToFrame(ContentOffset, 60) + 1 : (source?.GetFrameIndex(ContentOffset) ?? 0) + 1)}\r\n" +
                        $"再生速度={PlaybackRate:F1}\r\n" +
                        $"ループ再生={(isLooped ? 1 : 0)}\r\n" +
                        $"アルファチャンネルを読み込む=0\r\n" +
                        $"file={FilePath}\r\n",
                        .. GetDrawingExoFilters(keyFrameIndex)
                    ],
                    IsClippingWithObjectAbove,
                    0
                    ))
                {
                    // With no group set, the item's hash code is used as the group, so the video
                    // and audio exo items it produces share one group value.
                    item.Group = Group == 0 ? GetHashCode() : Group;
                    yield return item;
                }
            }
            {
                // Files without an audio stream on the chosen track yield a null source, and then
                // only the video items are emitted.
                using var source = AudioFileSourceFactory.Create(filePath, audioTrackIndex);
                if (source is not null)
                {
                    foreach (var item in ItemEx.CreateExoItems(
                        this,
                        keyFrameIndex => [
                            $"_name=音声ファイル\r\n" +
                            $"再生位置={ContentOffset.TotalSeconds:F2}\r\n" +
                            $"再生速度={PlaybackRate:F1}\r\n" +
                            $"ループ再生={(isLooped ? 1 : 0)}\r\n" +
                            $"動画ファイルと連携=1\r\n" +
                            $"file={FilePath}\r\n",
                            .. GetAudioExoFilters(keyFrameIndex),
                        ],
                        false
                        ))
                    {
                        item.Group = Group == 0 ? GetHashCode() : Group;
                        yield return item;
                    }
                }
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Volume, Pan and every audio effect join the base animatables, so each takes part in
            // whatever the base class does with animatables.
            return base.GetAnimatables()
                .Concat([Volume, Pan])
                .Concat(AudioEffects);
        }

        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }

            // The path is yielded even when empty.
            yield return FilePath;

            foreach (var item in AudioEffects
                .OfType<IFileItem>()
                .SelectMany(x => x.GetFiles())
                )
            {
                yield return item;
            }
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);

            // Only an exact string match with the old path is replaced. Audio effects that hold
            // files apply their own replacement.
            if (FilePath == from)
            {
                FilePath = to;
            }

            foreach (var item in AudioEffects.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }

            // The path is reported only when it parses as a video timeline resource.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Video, out var video))
            {
                yield return video;
            }

            foreach (var item in AudioEffects
                .OfType<IResourceItem>()
                .SelectMany(x => x.GetResources())
                )
            {
                yield return item;
            }
        }

        /// <summary>
        /// Snapshot of the effect list taken at BeginEdit, used to tell effects that were already
        /// present from those added during the edit.
        /// </summary>
        List<IAudioEffect> editingAudioEffects = [];
        public override void BeginEdit()
        {
            base.BeginEdit();
            // The list is cleared first so a repeated BeginEdit does not keep effects from an
            // earlier edit.
            editingAudioEffects.Clear();
            editingAudioEffects.AddRange(audioEffects);
            foreach (var item in editingAudioEffects)
            {
                item.BeginEdit();
            }
        }

        public override async ValueTask EndEditAsync()
        {
            await base.EndEditAsync();

            // Effects added during the edit never received BeginEdit, so they get one here before
            // ending. That keeps every effect's begin and end calls paired.
            foreach (var item in AudioEffects.Except(editingAudioEffects))
            {
                item.BeginEdit();
                item.SetAnimationParameters(Length, videoFPS);
                await item.EndEditAsync();
            }

            // This iterates the snapshot, so effects removed during the edit are still ended. Each
            // one receives the item's length and FPS before EndEditAsync.
            foreach (var item in editingAudioEffects)
            {
                item.SetAnimationParameters(Length, videoFPS);
                await item.EndEditAsync();
            }
        }

        public override IItem GetClone()
        {
            var c = base.GetClone();
            if (c is VideoItem vi)
            {
                // Copying the cached length and its path means the clone's first ContentLength
                // read matches the cache and does not open the file again.
                vi.contentLength = contentLength;
                vi.contentLengthFilePath = contentLengthFilePath;
            }
            return c;
        }
    }
}
