/*
 * Defines a timeline item that plays one audio file and exposes its editable settings through
 * attributed properties: file, track, volume, pan, rate, offset, fades, loop, echo and an effect
 * chain. ContentLength probes the file's duration only when the path differs from the last one
 * probed, and caches the result in two fields that GetClone copies. When echo is on, it adds an
 * echo tail to that duration. ContentSeparations turns the cached length into timeline boundaries
 * scaled by offset and playback rate. The remaining members build a playback stream and an exo
 * export description, and pass the file and its effects' files or resources to project-wide file
 * replacement and resource listing.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Audio.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    [Item("AudioItemName", "pack://application:,,,/Resources/Icons.xaml", "Audio")]
    public class AudioItem : BaseItem, IAudioItem, IFileItem, IResourceItem
    {
        /// <summary>
        /// Subscribes weakly to the shared colour settings, listening only for the "AudioItem"
        /// property, so those settings do not keep every item alive. The subscription is skipped
        /// when ItemSettings.Default is null.
        /// </summary>
        public AudioItem()
        {
            if (ItemSettings.Default is not null)
            {
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, ItemColorChanged, "AudioItem");
            }
        }
        public AudioItem(string file) : this()
        {
            FilePath = file;
        }

        /// <summary>
        /// Re-raises a shared colour change as this item's own ItemColor change, so views bound to
        /// any audio item repaint.
        /// </summary>
        private void ItemColorChanged(object? sender, PropertyChangedEventArgs args)
        {
            OnPropertyChanged(nameof(ItemColor));
        }

        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.AudioItemIsWaveformEnabledName), Description = nameof(Texts.AudioItemIsWaveformEnabledDesc), Order = 5, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsWaveformEnabled { get => isWaveformEnabled; set => Set(ref isWaveformEnabled, value); }
        bool isWaveformEnabled;


        /// <summary>
        /// Always null and excluded from JSON. Only its attributes matter, because they make the
        /// property editor add a reset-to-default button in the Etc group.
        /// </summary>
        [SetToDefaultItemCommandButton]
        [Display(GroupName = nameof(Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Texts))]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemFilePathName), Description = nameof(Texts.AudioItemFilePathDesc), Order = 100, ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Audio)]
        public string FilePath
        {
            get => filepath;
            // Label, Description, ContentLength and ContentSeparations are all derived from the
            // path, so they are announced together. The new path no longer matches
            // contentLengthFilePath, so the next ContentLength read probes the file again.
            set => Set(ref filepath, value, nameof(FilePath), nameof(Label), nameof(Description), nameof(ContentLength), nameof(ContentSeparations));
        }
        string filepath = "";

        /// <summary>
        /// The slider shows 0–100 percent, but the Animation is constructed with 0 and 10000 as its
        /// bounds. 50 is the starting value.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemVolumeName), Description = nameof(Texts.AudioItemVolumeDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Volume { get; } = new Animation(50, 0, 10000);

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemPanName), Description = nameof(Texts.AudioItemPanDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100);

        /// <summary>
        /// Chooses the stream inside the file, for both the duration probe and CreateAudioSource.
        /// The slider spans 0–3, while Range accepts up to 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemAudioTrackIndexName), Description = nameof(Texts.AudioItemAudioTrackIndexDesc), Order = 103, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "", 0, 3)]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public int AudioTrackIndex { get => audioTrackIndex; set => Set(ref audioTrackIndex, value); }
        int audioTrackIndex;

        /// <summary>
        /// Expressed in percent, so 100 means normal speed. The override only attaches editor
        /// attributes, and ContentSeparations divides by this value.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemPlaybackRateName), Description = nameof(Texts.AudioItemPlaybackRateDesc), Order = 120, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(100d)]
        [TextBoxSlider("F1", "%", 0, 400)]
        public override double PlaybackRate { get => base.PlaybackRate; set => base.PlaybackRate = value; }

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemContentOffsetName), Description = nameof(Texts.AudioItemContentOffsetDesc), Order = 125, ResourceType = typeof(Texts))]
        [TimeSpanRange]
        [TimeSpanDefaultValue]
        [TimeSpanEditor]
        public override TimeSpan ContentOffset { get => base.ContentOffset; set => base.ContentOffset = value; }

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemFadeInName), Description = nameof(Texts.AudioItemFadeInDesc), Order = 130, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public double FadeIn { get => fadeIn; set => Set(ref fadeIn, value); }
        double fadeIn;

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemFadeOutName), Description = nameof(Texts.AudioItemFadeOutDesc), Order = 130, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 1, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public double FadeOut { get => fadeOut; set => Set(ref fadeOut, value); }
        double fadeOut;

        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemIsLoopedName), Description = nameof(Texts.AudioItemIsLoopedDesc), Order = 140, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsLooped { get => isLooped; set => Set(ref isLooped, value, nameof(IsLooped), nameof(ContentSeparations)); }
        bool isLooped;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoIsEnabledName), Description = nameof(Texts.AudioItemEchoIsEnabledDesc), Order = 150, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EchoIsEnabled { get => echoIsEnabled; set => Set(ref echoIsEnabled, value, nameof(EchoIsEnabled), nameof(ContentLength), nameof(ContentSeparations)); }
        bool echoIsEnabled;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoIntervalName), Description = nameof(Texts.AudioItemEchoIntervalDesc), Order = 150, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0, 2)]
        [DefaultValue(0.1d)]
        public double EchoInterval { get => echoInterval; set => Set(ref echoInterval, value, nameof(EchoInterval), nameof(ContentLength), nameof(ContentSeparations)); }
        double echoInterval = 0.1;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoAttenuationName), Description = nameof(Texts.AudioItemEchoAttenuationDesc), Order = 150, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "％", 0, 90)]
        [Range(0, 90)]
        [DefaultValue(40d)]
        public double EchoAttenuation { get => echoAttenuation; set => Set(ref echoAttenuation, value, nameof(EchoAttenuation), nameof(ContentLength), nameof(ContentSeparations)); }
        double echoAttenuation = 40;

        public override TimeSpan ContentLength
        {
            // If no source can be created for the path, the cached duration becomes zero. The item
            // then reports zero even when echo is enabled. Example: a 10 s file with echo on and a
            // 0.5 s tail reports 10.5 s.
            get
            {
                if (contentLengthFilePath != filepath)
                {
                    using (var fileSource = AudioFileSourceFactory.Create(FilePath, AudioTrackIndex))
                    {
                        contentLength = fileSource?.Duration ?? TimeSpan.Zero;
                        contentLengthFilePath = filepath;
                        // OriginalContentLength reads the cache directly, so it is announced only
                        // once the cache has been refreshed.
                        OnPropertyChanged(nameof(OriginalContentLength));
                    }
                }
                if (contentLength == TimeSpan.Zero)
                {
                    return TimeSpan.Zero;
                }
                return contentLength + (EchoIsEnabled ? GetEchoLength() : TimeSpan.Zero);
            }
        }
        public override TimeSpan OriginalContentLength => contentLength;

        public override IEnumerable<TimeSpan> ContentSeparations
        {
            // Yields cumulative end times on the timeline, and the sequence is lazy. Example: a 10
            // s file, 2 s offset and rate 200 give (10−2)/200×100 = 4 s. When looped, the next
            // values are (20−2)/2 = 9 s, then 14 s, and so on for up to int.MaxValue entries.
            // Callers must therefore stop enumerating on their own.
            get
            {
                if (ContentLength == TimeSpan.Zero) yield break;
                // A zero or negative rate yields nothing, which keeps the divisions below from
                // dividing by zero.
                if (PlaybackRate <= 0) yield break;
                var length = TimeSpan.Zero;
                var repeatCount = IsLooped ? int.MaxValue : 1;
                if (contentLength > TimeSpan.Zero)
                {
                    for (var i = 0; i < repeatCount; i++)
                    {
                        length = ((contentLength * (i + 1)) - ContentOffset) / PlaybackRate * 100;
                        yield return length;
                    }
                }
                // GetEchoLength already multiplies by rate/100, and this line divides by rate/100.
                // The tail added here therefore equals the effect's AdditionalDuration at any
                // rate.
                var el = GetEchoLength() / PlaybackRate * 100;
                if (EchoIsEnabled && TimeSpan.Zero < el)
                {
                    length += el;
                    yield return length;
                }
            }
        }

        /// <summary>
        /// Builds a throwaway EchoEffect from the interval in seconds and the attenuation as a
        /// fraction (40 becomes 0.4). Its extra duration is scaled by rate/100, so a rate of 200
        /// doubles it.
        /// </summary>
        private TimeSpan GetEchoLength()
        {
            return TimeSpan.FromSeconds(new EchoEffect(TimeSpan.FromSeconds(EchoInterval), EchoAttenuation / 100).AdditionalDuration.TotalSeconds * (PlaybackRate / 100));
        }

        /// <summary>
        /// With an empty path the label falls back to the localized item name. Otherwise it uses
        /// the bare file name, and either way the base label is appended.
        /// </summary>
        public override string Label => (string.IsNullOrEmpty(FilePath) ? Texts.AudioItemName : Path.GetFileName(FilePath)) + base.Label;
        public override string Description => $"{Texts.AudioItemName} / {FilePath}" + base.Description;
        /// <summary>
        /// The colour lives in the shared settings, so setting it on one item recolours every audio
        /// item through the handler registered in the constructor.
        /// </summary>
        public override Color ItemColor { get => ItemSettings.Default.ItemColors.AudioItem; set => Set(() => ItemSettings.Default.ItemColors.AudioItem, value); }

        [AudioEffectSelector]
        [Display(GroupName = nameof(Texts.AudioEffectGroupName), Name = null, Description = null, Order = 999, ResourceType = typeof(Texts))]
        public ImmutableList<IAudioEffect> AudioEffects { get => audioEffects; set => Set(ref audioEffects, value); }
        ImmutableList<IAudioEffect> audioEffects = ImmutableList<IAudioEffect>.Empty;

        public AudioStreamBase CreateAudioSource(Scene scene)
        {
            // Each call returns a new AudioSource, built from the stored path and track index.
            return new AudioSource(filepath, AudioTrackIndex);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // One text block is produced per keyframe. It holds fixed keys with the offset in
            // seconds (F2), the rate (F1), looping as 1 or 0 and the file path. The audio filter
            // entries for that keyframe follow it.
            var exoItems = ItemEx.CreateExoItems(this, keyFrameIndex => [
                $"_name=音声ファイル\r\n" +
                $"再生位置={ContentOffset.TotalSeconds:F2}\r\n" +
                $"再生速度={PlaybackRate:F1}\r\n" +
                $"ループ再生={(IsLooped ? 1 : 0)}\r\n" +
                $"動画ファイルと連携=0\r\n" +
                $"file={FilePath}\r\n",
                .. ItemEx.GetAudioExoFilters(this, keyFrameIndex, outputDescription),
                ], false);
            foreach (var exoItem in exoItems)
            {
                yield return exoItem;
            }
        }

        public override IEnumerable<string> GetFiles()
        {
            // The path is yielded even when it is empty. Files come next from each effect that
            // implements IFileItem.
            yield return FilePath;
            foreach (var fileItem in AudioEffects.OfType<IFileItem>())
            {
                foreach (var file in fileItem.GetFiles())
                    yield return file;
            }
        }
        public override void ReplaceFile(string from, string to)
        {
            // Only an exact string match is replaced. Going through the setter raises
            // notifications, so the duration cache is probed again for the new path.
            if (FilePath == from)
            {
                FilePath = to;
            }
            foreach (var fileItem in AudioEffects.OfType<IFileItem>())
            {
                fileItem.ReplaceFile(from, to);
            }
        }
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            // The file is listed only when TryParseFromPath accepts it as an audio resource. Base
            // resources come first and effect resources last.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Audio, out var resource))
            {
                yield return resource;
            }
            foreach (var resourceItem in AudioEffects.OfType<IResourceItem>())
            {
                foreach (var item in resourceItem.GetResources())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Together these form the duration cache: the path last probed and the duration found for
        /// it.
        /// </summary>
        string contentLengthFilePath = "";
        private TimeSpan contentLength = TimeSpan.Zero;

        /// <summary>
        /// Effects come first, followed by the Volume and Pan animations.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => AudioEffects.Concat<IAnimatable>([Volume, Pan]);

        public override IItem GetClone()
        {
            var item = base.GetClone();
            // Copying the cache lets the clone report its length without opening the file again.
            // This applies only when the base clone is itself an AudioItem.
            if (item is AudioItem newitem)
            {
                newitem.contentLength = contentLength;
                newitem.contentLengthFilePath = contentLengthFilePath;
            }
            return item;
        }
    }
}
