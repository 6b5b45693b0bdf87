/*
 * Holds the settings of a shape built from audio data, and the plugin that creates it.
 * AudioSpectrumShapeParameter combines an audio source with a drawing plugin. When either choice
 * changes during an edit, EndEditAsync rebuilds the matching parameter object, and the whole
 * instance is handed to AudioSpectrumShapeSource. A nested store class takes a snapshot of the
 * settings, so that SaveSharedData and LoadSharedData can carry them to another item. Resource
 * lists, file lists, file replacement and exo filter output all go through the audio source and
 * drawing parameter objects.
 */
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows.Media.Media3D;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.CustomVisibilityAttributes;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project.Items.AudioSourceParameters;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Shape.AudioSpectrum;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using System.Text.Json.Nodes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Player.Video;
using System;
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Shape
{
    class AudioSpectrumShapeParameter : ShapeParameterBase, IResourceItem, IFileItem
    {
        private AudioSourceType audioType;
        [Display(GroupName = nameof(Resources.Localization.Texts.WaveformAudioSourceGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterVolumeName), Description = nameof(Texts.AudioSpectrumShapeParameterVolumeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Volume { get; } = new(100, 0, 100000);

        [Display(GroupName = nameof(Resources.Localization.Texts.WaveformAudioSourceGroupName), Name = nameof(Resources.Localization.Texts.Audio), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public AudioSourceType AudioType
        {
            get => audioType;
            set => Set(ref audioType, value);
        }

        /// <summary>
        /// Starts as a file source. EndEditAsync replaces it through AudioSourceParameterFactory
        /// whenever AudioType differs from its value at BeginEdit, so its concrete type is
        /// realigned only when an edit completes.
        /// </summary>
        IAudioSourceParameter audioSourceParameter = new FileAudioSourceParameter();
        [Display(GroupName = nameof(Resources.Localization.Texts.WaveformAudioSourceGroupName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IAudioSourceParameter AudioSourceParameter
        {
            get => audioSourceParameter;
            set => Set(ref audioSourceParameter, value);
        }

        /// <summary>
        /// Passed with Volume and FrequencyResolution into both exo output descriptions.
        /// </summary>
        TimeSpan contentOffset = TimeSpan.Zero;
        [Display(GroupName = nameof(Resources.Localization.Texts.WaveformAudioSourceGroupName), Name = nameof(Resources.Localization.Texts.AudioSpectrumShapeParameterContentOffsetName), Description = nameof(Resources.Localization.Texts.AudioSpectrumShapeParameterContentOffsetDesc), ResourceType = typeof(Resources.Localization.Texts))]
        [TimeSpanRange]
        [TimeSpanDefaultValue]
        [TimeSpanEditor]
        public TimeSpan ContentOffset
        {
            get => contentOffset;
            set => Set(ref contentOffset, value);
        }

        /// <summary>
        /// Selects which display-type editors are shown. FrequencyResolution, FrequencyRange,
        /// FrequencyPosition and Smooth appear only for Spectrum. Duration, WaveformResolution,
        /// Channel and IsAbsolute appear only for Waveform.
        /// </summary>
        WaveformDataType waveformDataType = WaveformDataType.Spectrum;
        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Resources.Localization.Texts.AudioSpectrumShapeParameterWaveformDataTypeName), Description = nameof(Resources.Localization.Texts.AudioSpectrumShapeParameterWaveformDataTypeName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public WaveformDataType WaveformDataType
        {
            get => waveformDataType;
            set => Set(ref waveformDataType, value);
        }

        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterFrequencyResolutionName), Description = nameof(Texts.AudioSpectrumShapeParameterFrequencyResolutionDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 3, 50)]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Spectrum)]
        public Animation FrequencyResolution { get; } = new Animation(32, 3, 10000);

        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterFrequencyRangeName), Description = nameof(Texts.AudioSpectrumShapeParameterFrequencyRangeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Spectrum)]
        public Animation FrequencyRange { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterFrequencyPositionName), Description = nameof(Texts.AudioSpectrumShapeParameterFrequencyPositionDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Spectrum)]
        public Animation FrequencyPosition { get; } = new Animation(50, 0, 100);

        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterSmoothName), Description = nameof(Texts.AudioSpectrumShapeParameterSmoothDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 0, 10)]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Spectrum)]
        public Animation Smooth { get; } = new Animation(3, 1, 100);


        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterDurationName), Description = nameof(Texts.AudioSpectrumShapeParameterDurationDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "Sec", 0, 1, ResourceType = typeof(Texts))]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Waveform)]
        public Animation Duration { get; } = new Animation(1, 0, 10);

        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterWaveformResolutionName), Description = nameof(Texts.AudioSpectrumShapeParameterWaveformResolutionName), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "%", 0, 100)]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Waveform)]
        public Animation WaveformResolution { get; } = new Animation(100, 0, 100);

        WaveformChannel channel;
        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterChannelName), Description = nameof(Texts.AudioSpectrumShapeParameterChannelName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Waveform)]
        public WaveformChannel Channel
        {
            get => channel;
            set => Set(ref channel, value);
        }

        bool isAbsolute = false;
        [Display(GroupName = nameof(Texts.WaveformDisplayTypeGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterAbsoluteName), Description = nameof(Texts.AudioSpectrumShapeParameterAbsoluteName), ResourceType = typeof(Texts))]
        [ToggleSlider]
        [ShowPropertyEditorWhen(nameof(WaveformDataType), WaveformDataType.Waveform)]
        public bool IsAbsolute
        {
            get => isAbsolute;
            set => Set(ref isAbsolute, value);
        }

        /// <summary>
        /// Defaults to the primary loaded IAudioSpectrumPlugin type. Changing it during an edit
        /// makes EndEditAsync rebuild AudioSpectrumParameter from the plugin whose runtime type
        /// equals this value.
        /// </summary>
        Type spectrumType = PluginLoader.GetPrimaryPluginType<IAudioSpectrumPlugin>();
        [Display(GroupName = nameof(Texts.WaveformDrawGroupName), Name = nameof(Texts.AudioSpectrumShapeParameterSpectrumTypeName), Description = nameof(Texts.AudioSpectrumShapeParameterSpectrumTypeDesc), ResourceType = typeof(Texts))]
        [AudioSpectrumTypeComboBox]
        public Type SpectrumType
        {
            get => spectrumType;
            set => Set(ref spectrumType, value);
        }

        /// <summary>
        /// Starts as a bar drawing parameter, independent of the plugin chosen for spectrumType. It
        /// is replaced only by EndEditAsync or ApplyTo.
        /// </summary>
        IAudioSpectrumParameter audioSpectrumParameter = new BarAudioSpectrumParameter();
        [Display(GroupName = nameof(Texts.WaveformDrawGroupName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IAudioSpectrumParameter AudioSpectrumParameter
        {
            get => audioSpectrumParameter;
            set => Set(ref audioSpectrumParameter, value);
        }

        /// <summary>
        /// Chains to the main constructor with a null shared-data store.
        /// </summary>
        public AudioSpectrumShapeParameter() : this(default) { }

        public AudioSpectrumShapeParameter(SharedDataStore? sharedData) : base(sharedData)
        {
        }

        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            // Only a file source supplies a path; any other source type gives the description a
            // null path. Both exo methods build the same description and differ only in which
            // drawing-parameter method receives it.
            var fileParameter = audioSourceParameter as FileAudioSourceParameter;
            var audioSpectrumParameters = new AudioSpectrumExoOutputDescription(
                fileParameter?.FilePath,
                Volume,
                ContentOffset,
                FrequencyResolution);
            return AudioSpectrumParameter.CreateMaskExoFilter(keyFrameIndex, desc, shapeMaskParameters, audioSpectrumParameters);
        }

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            var fileParameter = audioSourceParameter as FileAudioSourceParameter;
            var audioSpectrumParameters = new AudioSpectrumExoOutputDescription(
                fileParameter?.FilePath,
                Volume,
                ContentOffset,
                FrequencyResolution);
            return AudioSpectrumParameter.CreateShapeItemExoFilter(keyFrameIndex, desc, audioSpectrumParameters);
        }

        public override IShapeSource CreateShapeSource(Commons.IGraphicsDevicesAndContext devices)
        {
            // Passes this instance by reference, so the shape source works with the same parameter
            // object the editor changes.
            return new AudioSpectrumShapeSource(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Lists the animations plus the two nested parameter objects, which therefore must be
            // IAnimatable themselves. The enum, bool, TimeSpan and Type settings are not part of
            // this list.
            return [
                AudioSourceParameter,
                Volume,
                FrequencyResolution,
                FrequencyRange,
                FrequencyPosition,
                Smooth,
                Duration,
                WaveformResolution,
                AudioSpectrumParameter
            ];
        }

        /// <summary>
        /// Holds the settings shared between items. Animations are copied value by value, while the
        /// audio source and drawing parameter objects are held by reference, and applying the
        /// store builds new instances from them for the other item.
        /// </summary>
        class AudioSpectrumShapeSharedDataStore
        {
            /// <summary>
            /// Only AudioType and AudioSourceParameter can be set after construction. Every other
            /// value is fixed by the constructor.
            /// </summary>
            public AudioSourceType AudioType { get; set; }
            public IAudioSourceParameter AudioSourceParameter { get; set; }
            public Animation Volume { get; } = new(100, 0, 10000);
            public TimeSpan ContentOffset { get; }
            public WaveformDataType WaveformDataType { get; }
            public Animation FrequencyResolution { get; } = new(32, 1, 1000);
            public Animation FrequencyRange { get; } = new(100, 0, 100);
            public Animation FrequencyPosition { get; } = new(100, 0, 100);
            public Animation Smooth { get; } = new(3, 1, 100);
            public Animation Duration { get; } = new(1, 0, 10);
            public Animation WaveformResolution { get; } = new(100, 0, 100);
            public WaveformChannel Channel { get; }
            public bool IsAbsolute { get; }
            public Type SpectrumType { get; }
            public IAudioSpectrumParameter AudioSpectrumParameter { get; }
            /// <summary>
            /// Captures the parameter at the moment SaveSharedData runs.
            /// </summary>
            public AudioSpectrumShapeSharedDataStore(AudioSpectrumShapeParameter parameter)
            {
                AudioType = parameter.AudioType;
                AudioSourceParameter = parameter.AudioSourceParameter;
                Volume.CopyFrom(parameter.Volume);
                ContentOffset = parameter.ContentOffset;
                WaveformDataType = parameter.WaveformDataType;
                FrequencyResolution.CopyFrom(parameter.FrequencyResolution);
                FrequencyRange.CopyFrom(parameter.FrequencyRange);
                FrequencyPosition.CopyFrom(parameter.FrequencyPosition);
                Smooth.CopyFrom(parameter.Smooth);
                Duration.CopyFrom(parameter.Duration);
                WaveformResolution.CopyFrom(parameter.WaveformResolution);
                Channel = parameter.Channel;
                IsAbsolute = parameter.IsAbsolute;
                SpectrumType = parameter.SpectrumType;
                AudioSpectrumParameter = parameter.AudioSpectrumParameter;
            }
            /// <summary>
            /// Setting AudioType and SpectrumType directly here does not go through BeginEdit and
            /// EndEditAsync, so new objects built from the stored ones are assigned alongside
            /// them.
            /// </summary>
            public void ApplyTo(AudioSpectrumShapeParameter parameter)
            {
                parameter.AudioType = AudioType;
                // Runs after AudioType is assigned, so the factory builds a source for the stored
                // type from the stored source object.
                parameter.AudioSourceParameter = AudioSourceParameterFactory.Create(AudioType, AudioSourceParameter);
                parameter.Volume.CopyFrom(Volume);
                parameter.ContentOffset = ContentOffset;
                parameter.WaveformDataType = WaveformDataType;
                parameter.FrequencyResolution.CopyFrom(FrequencyResolution);
                parameter.FrequencyRange.CopyFrom(FrequencyRange);
                parameter.FrequencyPosition.CopyFrom(FrequencyPosition);
                parameter.Smooth.CopyFrom(Smooth);
                parameter.Duration.CopyFrom(Duration);
                parameter.WaveformResolution.CopyFrom(WaveformResolution);
                parameter.Channel = Channel;
                parameter.IsAbsolute = IsAbsolute;
                parameter.SpectrumType = SpectrumType;
                // Single throws unless exactly one loaded plugin has SpectrumType as its runtime
                // type. If the stored drawing parameter is null, null shared data is passed on.
                parameter.AudioSpectrumParameter = PluginLoader.AudioSpectrumPlugins
                    .Single(x => x.GetType() == SpectrumType)
                    .CreateAudioSpectrumParameter(AudioSpectrumParameter?.GetSharedData());
            }
        }

        protected override void LoadSharedData(SharedDataStore store)
        {
            var sharedData = store.Load<AudioSpectrumShapeSharedDataStore>();
            // With no stored settings, the parameter keeps its current values.
            if (sharedData == null)
                return;
            sharedData.ApplyTo(this);
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            // Saves a fresh snapshot of the current values.
            store.Save(new AudioSpectrumShapeSharedDataStore(this));
        }

        /// <summary>
        /// Values recorded by BeginEdit. oldSpectrumType stays null until the first BeginEdit, so
        /// an EndEditAsync without one treats a non-null SpectrumType as changed and rebuilds the
        /// drawing parameter.
        /// </summary>
        AudioSourceType oldAudioType;
        Type? oldSpectrumType;
        public override void BeginEdit()
        {
            base.BeginEdit();
            oldAudioType = AudioType;
            oldSpectrumType = SpectrumType;
        }
        public override async ValueTask EndEditAsync()
        {
            // The base edit completes first. Afterwards only the choices that differ from the
            // BeginEdit values are rebuilt, so editing other settings keeps the existing audio
            // source and drawing objects.
            await base.EndEditAsync();
            if (AudioType != oldAudioType)
            {
                AudioSourceParameter = AudioSourceParameterFactory.Create(AudioType, AudioSourceParameter);
            }
            if (oldSpectrumType != SpectrumType)
            {
                // Uses the same lookup as ApplyTo: the plugin of the chosen type builds the new
                // drawing parameter, seeded with the previous parameter's shared data.
                AudioSpectrumParameter = PluginLoader.AudioSpectrumPlugins
                    .Single(x => x.GetType() == SpectrumType)
                    .CreateAudioSpectrumParameter(AudioSpectrumParameter?.GetSharedData());
            }
        }

        /// <summary>
        /// As an iterator, this runs lazily and reflects the parameter objects present at
        /// enumeration time. It yields drawing-parameter resources, then audio-source resources,
        /// then one entry for the drawing plugin itself when TryCreateFromPlugin succeeds.
        /// </summary>
        public IEnumerable<TimelineResource> GetResources()
        {
            if (AudioSpectrumParameter is IResourceItem audioSpectrumParameterResourceItem)
            {
                foreach (var resource in audioSpectrumParameterResourceItem.GetResources())
                {
                    yield return resource;
                }
            }
            if (AudioSourceParameter is IResourceItem audioSourceParameterResourceItem)
            {
                foreach (var resource in audioSourceParameterResourceItem.GetResources())
                {
                    yield return resource;
                }
            }
            if (TimelineResource.TryCreateFromPlugin(SpectrumType, out var resourcePlugin))
            {
                yield return resourcePlugin;
            }
        }

        /// <summary>
        /// Uses the same order as GetResources but has no plugin entry. A part that is not an
        /// IFileItem contributes nothing.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            if (AudioSpectrumParameter is IFileItem audioSpectrumParameterFileItem)
            {
                foreach (var file in audioSpectrumParameterFileItem.GetFiles())
                {
                    yield return file;
                }
            }
            if (AudioSourceParameter is IFileItem audioSourceParameterFileItem)
            {
                foreach (var file in audioSourceParameterFileItem.GetFiles())
                {
                    yield return file;
                }
            }
        }

        public void ReplaceFile(string from, string to)
        {
            if (AudioSpectrumParameter is IFileItem itemFile)
            {
                itemFile.ReplaceFile(from, to);
            }
            // The audio source is updated only when it is a FileAudioSourceParameter, while
            // GetFiles lists files from any IFileItem source.
            if (AudioSourceParameter is FileAudioSourceParameter p)
            {
                p.ReplaceFile(from, to);
            }
        }

        /// <summary>
        /// Write-only: the value is stored as FilePath on a file source and is dropped for any
        /// other source type.
        /// </summary>
        [Obsolete("古いAPI")]
        public string? FilePath
        {
            set
            {
                if (AudioSourceParameter is FileAudioSourceParameter f)
                {
                    f.FilePath = value;
                }
            }
        }
    }

    /// <summary>
    /// Registers the audio spectrum shape and reports neither exo shape nor exo mask output as
    /// supported. Its parameter is created against the given shared-data store.
    /// </summary>
    internal class AudioSpectrumShapePlugin : Plugin.Shape.IShapePlugin
    {
        public bool IsExoShapeSupported => false;

        public bool IsExoMaskSupported => false;

        public string Name => Texts.AudioSpectrumShapePluginName;

        public IShapeParameter CreateShapeParameter(SharedDataStore sharedData)
        {
            return new AudioSpectrumShapeParameter(sharedData);
        }
    }
}
