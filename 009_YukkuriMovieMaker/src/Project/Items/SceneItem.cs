/*
 * Plays another scene, chosen by SceneId, as a nested timeline item that has both video and audio.
 * The scene's name and length are read through GlobalSceneInfo.Default. Lengths and separation
 * points are worked out from the referenced scene's length, ContentOffset, PlaybackRate in percent
 * and an optional echo tail. The constructor subscribes to item-color settings and to global scene
 * changes. When the referenced scene's name or length changes, the properties that depend on it
 * are raised again. Each playback gets new audio and video sources built from SceneId, and export
 * produces no exo items.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Audio.Items;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Effects;
using System.ComponentModel;
using YukkuriMovieMaker.Settings;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections.Immutable;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Plugin;
using System.Windows;

namespace YukkuriMovieMaker.Project.Items
{
    public class SceneItem : VisualItem, IAudioItem
    {
        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.AudioItemVolumeName), Description = nameof(Texts.AudioItemVolumeDesc), Order = 210, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Volume { get; } = new Animation(50, 0, 10000);

        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.AudioItemVolumeName), Description = nameof(Texts.AudioItemVolumeDesc), Order = 5, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsWaveformEnabled
        {
            get => isWaveformEnabled;
            set => Set(ref isWaveformEnabled, value);
        }
        bool isWaveformEnabled = false;

        /// <summary>
        /// Falls back to Texts.Scene when the lookup gives null, for example for an unknown or
        /// empty SceneId, then appends the base label.
        /// </summary>
        public override string Label => (GlobalSceneInfo.Default.GetValue(SceneId, x => x.Name) ?? Texts.Scene) + base.Label;
        Guid sceneId = Guid.Empty;

        public override string Description => Texts.Scene + " / " + GlobalSceneInfo.Default.GetValue(SceneId, x => x.Name) + base.Description;

        public override Color ItemColor
        {
            get => ItemSettings.Default.ItemColors.SceneItem;
            set => Set(() => ItemSettings.Default.ItemColors.SceneItem, value);
        }
        /// <summary>
        /// The echo term comes from GetEchoLength, which already multiplies by PlaybackRate/100,
        /// and is added only while EchoIsEnabled is true.
        /// </summary>
        public override TimeSpan ContentLength => GlobalSceneInfo.Default.GetValue(SceneId, x => x.VideoInfo.GetTimeFrom(x.Length)) + (EchoIsEnabled ? GetEchoLength() : TimeSpan.Zero);
        public override TimeSpan OriginalContentLength => GlobalSceneInfo.Default.GetValue(SceneId, x => x.VideoInfo.GetTimeFrom(x.Length));

        public override IEnumerable<TimeSpan> ContentSeparations
        {
            get
            {
                // Separations are timeline offsets where each repetition of the scene ends,
                // measured after the offset and the rate are applied.
                TimeSpan sceneLength = GlobalSceneInfo.Default.GetValue(SceneId, x => x.VideoInfo.GetTimeFrom(x.Length));
                // Zero or negative rates yield nothing, which also keeps the divisions below away
                // from zero.
                if (PlaybackRate <= 0)
                {
                    yield break;
                }

                // With looping the loop is bounded only by int.MaxValue, so consumers must stop
                // enumerating on their own.
                int repeatCount = IsLooped ? int.MaxValue : 1;
                var length = TimeSpan.Zero;

                // An empty scene skips the repeat loop entirely, so looping never produces an
                // endless run of non-increasing points.
                if (sceneLength > TimeSpan.Zero)
                {
                    for (var i = 0; i < repeatCount; i++)
                    {
                        // Example: a 10 s scene with a 2 s offset at 200% gives (10-2)/200*100 = 4
                        // s, then (20-2)/2 = 9 s.
                        length = (sceneLength * (i + 1) - ContentOffset) / PlaybackRate * 100;
                        yield return length;
                    }
                }


                // エコー分を追加する
                var echoLength = GetEchoLength() / PlaybackRate * 100;
                // The echo point follows the last repeat. When looped, it is reached only after
                // int.MaxValue repetitions. When the scene is empty, the point equals the echo
                // length.
                if (EchoIsEnabled && TimeSpan.Zero < echoLength)
                {
                    length += echoLength;
                    yield return length;
                }
            }
        }

        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.AudioItemPanName), Description = nameof(Texts.AudioItemPanDesc), Order = 220, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100);

        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.Scene), Description = nameof(Texts.Scene), Order = 200, ResourceType = typeof(Texts))]
        [SceneComboBox]
        public Guid SceneId
        {
            get => sceneId;
            // Every property derived from the referenced scene is raised so that bindings re-read
            // it.
            set => Set(ref sceneId, value, nameof(Label), nameof(Description), nameof(ContentLength), nameof(OriginalContentLength), nameof(ContentSeparations));
        }

        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.AudioItemPlaybackRateName), Description = nameof(Texts.AudioItemPlaybackRateDesc), Order = 230, ResourceType = typeof(Texts))]
        [Range(-100000, 100000)]
        [DefaultValue(100D)]
        [TextBoxSlider("F1", "%", -400, 400)]
        public override double PlaybackRate
        {
            get => base.PlaybackRate;
            set => base.PlaybackRate = value;
        }

        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.VideoItemContentOffsetName), Description = nameof(Texts.VideoItemContentOffsetDesc), Order = 235, ResourceType = typeof(Texts))]
        [TimeSpanRange]
        [TimeSpanDefaultValue]
        [TimeSpanEditor]
        public override TimeSpan ContentOffset
        {
            get => base.ContentOffset;
            set => base.ContentOffset = value;
        }

        [Display(GroupName = nameof(Texts.SceneGroupName), Name = nameof(Texts.AudioItemIsLoopedName), Description = nameof(Texts.AudioItemIsLoopedDesc), Order = 240, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsLooped
        {
            get => isLooped;
            // Looping changes only the separation sequence. ContentLength is not affected.
            set => Set(ref isLooped, value, nameof(IsLooped), nameof(ContentSeparations));
        }
        bool isLooped;


        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoIsEnabledName), Description = nameof(Texts.AudioItemEchoIsEnabledDesc), Order = 250, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EchoIsEnabled
        {
            get => echoIsEnabled;
            set => Set(ref echoIsEnabled, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        bool echoIsEnabled;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoIntervalName), Description = nameof(Texts.AudioItemEchoIntervalDesc), Order = 250, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0, 2)]
        [DefaultValue(0.1)]
        public double EchoInterval
        {
            get => echoInterval;
            set => Set(ref echoInterval, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        double echoInterval= 0.1;

        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.AudioItemEchoAttenuationName), Description = nameof(Texts.AudioItemEchoAttenuationDesc), Order = 250, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "％", 0, 90)]
        [Range(0, 90)]
        [DefaultValue(40D)]
        public double EchoAttenuation
        {
            get => echoAttenuation;
            set => Set(ref echoAttenuation, value, nameof(ContentLength), nameof(ContentSeparations));
        }
        double echoAttenuation = 40;

        private TimeSpan GetEchoLength()
        {
            // Builds an EchoEffect with the interval in seconds and the attenuation as a fraction,
            // and takes its extra tail length. That length is then scaled by the rate, so 50%
            // halves the tail and 200% doubles it.
            return TimeSpan.FromSeconds(
                new EchoEffect(TimeSpan.FromSeconds(EchoInterval), EchoAttenuation / 100).AdditionalDuration.TotalSeconds
                * (PlaybackRate / 100));
        }

        [Display(GroupName = nameof(Texts.AudioEffectGroupName), Order = 1000, ResourceType = typeof(Texts))]
        [AudioEffectSelector]
        public ImmutableList<IAudioEffect> AudioEffects
        {
            get => audioEffects;
            set => Set(ref audioEffects, value);
        }
        /// <summary>
        /// Starts empty, and a setter replaces the whole list instead of changing it in place.
        /// </summary>
        ImmutableList<IAudioEffect> audioEffects = [];

        [Display(GroupName = nameof(Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        public SceneItem()
        {
            // The color subscription is skipped when the settings singleton is null, so ItemColor
            // change notices then never arrive.
            if (ItemSettings.Default is not null)
            {
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(SceneItem));

            }

            // Weak subscription, so the global scene info does not keep deleted items alive
            // through this handler.
            WeakEventManager<GlobalSceneInfo, TimelinePropertyChangedArgs>.AddHandler(GlobalSceneInfo.Default, nameof(GlobalSceneInfo.TimelinePropertyChanged), OnGlobalSceneInfoChanged);
        }

        private void OnGlobalSceneInfoChanged(object? sender, TimelinePropertyChangedArgs e)
        {
            // Events for other scenes are ignored, and property names are matched as plain
            // strings.
            if (e.SceneId == SceneId)
            {
                if (e.PropertyName == "Name")
                {
                    OnPropertyChanged(nameof(Label));
                    OnPropertyChanged(nameof(Description));
                }
                if (e.PropertyName == "Length")
                {
                    OnPropertyChanged(nameof(ContentLength));
                    OnPropertyChanged(nameof(OriginalContentLength));
                    OnPropertyChanged(nameof(ContentSeparations));
                }
            }
        }

        private void OnItemColorChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ItemColor));
        }

        /// <summary>
        /// The audio source gets only the scene id and the current scene, not this item's volume or
        /// effects.
        /// </summary>
        public Player.Audio.AudioStreamBase CreateAudioSource(Scene scene)
        {
            return new Player.Audio.Items.SceneSource(SceneId, scene);
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            // The video source gets the whole item and reads its settings itself.
            return new Player.Video.Items.SceneSource(devices, this);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // Yields once to stay truly asynchronous, then ends the sequence with no items.
            await Task.Yield();
            yield break;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Adds Volume, Pan and each audio effect to the base animatables so that they are
            // handled together with the inherited ones.
            return base.GetAnimatables().Concat([
                Volume,
                Pan,
                .. AudioEffects
            ]);
        }
    }
}
