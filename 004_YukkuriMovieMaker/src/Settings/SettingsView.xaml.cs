/*
 * Holds the application's user preferences as one settings object built on the plugin settings
 * base. Each option is a private field with a default in its initializer, paired with a property
 * whose setter goes through the base Set helper. Many enum options keep a Default member, and a
 * matching Get method turns it into a concrete value, so stored settings can stay Default while
 * callers get real behaviour. Write-only obsolete properties turn values under older names into
 * their replacements. Initialize compares and stamps the version, seeds frame-size presets,
 * normalises the zoom mode and folds the obsolete window properties into MainWindowStates; it
 * reads the current values, so its results depend on them being in place first.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Properties without a setter hold nested objects created once here; only their contents
    /// change, never the instance.
    /// </summary>
    public class YMMSettings : Plugin.SettingsBase<YMMSettings>
    {
        /// <summary>
        /// Default height is 32; the setter accepts any int, so range checks are up to callers.
        /// </summary>
        int layerHeight = 32;
        public int LayerHeight
        {
            get => layerHeight;
            set => Set(ref layerHeight, value);
        }

        /// <summary>
        /// All five toolbars start on band 0, with indexes 0 to 4 in the order they are declared
        /// here.
        /// </summary>
        public ToolBarState ZoomToolBar { get; } = new() { Band = 0, BandIndex = 0 };
        public ToolBarState ItemToolBar { get; } = new() { Band = 0, BandIndex = 1 };
        public ToolBarState EditToolBar { get; } = new() { Band = 0, BandIndex = 2 };
        public ToolBarState ProjectToolBar { get; } = new() { Band = 0, BandIndex = 3 };
        public ToolBarState FeedbackToolBar { get; } = new() { Band = 0, BandIndex = 4 };

        double timelineZoom = 100;
        /// <summary>
        /// The Range attribute only describes the span 0.01 to 4000; the setter stores any value,
        /// so clamping is left to code that reads the attribute. Default is 100.
        /// </summary>
        [Range(0.01, 4000)]
        public double TimelineZoom { get => timelineZoom; set => Set(ref timelineZoom, value); }

        double volume = 100;
        
        public double Volume { get => volume; set => Set(ref volume, value); }
        
        bool isMuted;
        public bool IsMuted { get => isMuted; set => Set(ref isMuted, value); }

        bool isPreviewSelectionEnabled = true;
        public bool IsPreviewSelectionEnabled { get => isPreviewSelectionEnabled; set => Set(ref isPreviewSelectionEnabled, value); }

        bool isPreviewSnapnEnabled = true;
        public bool IsPreviewSnapEnabled { get => isPreviewSnapnEnabled; set => Set(ref isPreviewSnapnEnabled, value); }

        int playbackRate = 3;
        public int PlaybackRate { get => playbackRate; set => Set(ref playbackRate, value); }

        int snapTargetLayerDistance = 3;
        public int SnapTargetLayerDistance { get => snapTargetLayerDistance; set => Set(ref snapTargetLayerDistance, value); }

        int snapTargetPixelDistance = 5;
        public int SnapTargetPixelDistance { get => snapTargetPixelDistance; set => Set(ref snapTargetPixelDistance, value); }

        int snapTargetPixelDistanceForSeek = 3;
        public int SnapTargetPixelDistanceForSeek { get => snapTargetPixelDistanceForSeek; set => Set(ref snapTargetPixelDistanceForSeek, value); }

        double timelineHeight = 300;
        [Obsolete("使用されていません")]
        public double TimelineHeight { get => timelineHeight; set => Set(ref timelineHeight, value); }

        double editorWidth = 350;
        [Obsolete("使用されていません")]
        public double EditorWidth { get => editorWidth; set => Set(ref editorWidth, value); }

        AddVoiceMode addVoiceMode;
        public AddVoiceMode AddVoiceMode { get => addVoiceMode; set => Set(ref addVoiceMode, value); }

        string? feedbackMailAddress;
        public string? FeedbackMailAddress { get => feedbackMailAddress; set => Set(ref feedbackMailAddress, value); }

        double toolBarHeight = 27;
        public double ToolBarHeight { get => toolBarHeight; set => Set(ref toolBarHeight, value); }

        bool meterIsVisible = true;
        public bool MeterIsVisible { get => meterIsVisible; set => Set(ref meterIsVisible, value); }

        bool toolBarIsVisible = true;
        public bool ToolBarIsVisible { get => toolBarIsVisible; set => Set(ref toolBarIsVisible, value); }

        bool statusBarIsVisible = true;
        public bool StatusBarIsVisible { get => statusBarIsVisible; set => Set(ref statusBarIsVisible, value); }

        string? aviutlPath;
        public string? AviUtlPath { get => aviutlPath; set => Set(ref aviutlPath, value); }

        /// <summary>
        /// The default project is 1920 by 1080 at 60 frames per second with an audio rate of 48000;
        /// the same 1920x1080 size is among the presets Initialize seeds.
        /// </summary>
        int defaultVideoWidth = 1920;
        public int DefaultVideoWidth { get => defaultVideoWidth; set => Set(ref defaultVideoWidth, value); }

        int defaultVideoHeight = 1080;
        public int DefaultVideoHeight { get => defaultVideoHeight; set => Set(ref defaultVideoHeight, value); }

        int defaultVideoFPS = 60;
        public int DefaultVideoFPS { get => defaultVideoFPS; set => Set(ref defaultVideoFPS, value); }

        int defaultVideoHz = 48000;
        public int DefaultVideoHz { get => defaultVideoHz; set => Set(ref defaultVideoHz, value); }

        TimelineVerticalLine defaultTimelineVerticalLine = new();
        public TimelineVerticalLine DefaultTimelineVerticalLine { get => defaultTimelineVerticalLine; set => Set(ref defaultTimelineVerticalLine, value); }

        /// <summary>
        /// Created empty; Initialize fills it only if it is still empty, so any existing list is
        /// kept as it is.
        /// </summary>
        public ObservableCollection<FrameSizePreset> FrameSizePresets { get; } = [];

        bool runAviUtlAfterExoOutput = true;
        public bool RunAviUtlAfterExoOutput { get => runAviUtlAfterExoOutput; set => Set(ref runAviUtlAfterExoOutput, value); }

        bool isStopButtonVisible = true;
        public bool IsStopButtonVisible { get => isStopButtonVisible; set => Set(ref isStopButtonVisible, value); }
        bool isRepeatButtonVisible = true;
        public bool IsRepeatButtonVisible { get => isRepeatButtonVisible; set => Set(ref isRepeatButtonVisible, value); }
        bool isSeekToStartButtonVisible = true;
        public bool IsSeekToStartButtonVisible { get => isSeekToStartButtonVisible; set => Set(ref isSeekToStartButtonVisible, value); }
        bool isSeekToEndButtonVisible = true;
        public bool IsSeekToEndButtonVisible { get => isSeekToEndButtonVisible; set => Set(ref isSeekToEndButtonVisible, value); }
        bool isSeekToNextEditPointButtonVisible = true;
        public bool IsSeekToNextEditPointButtonVisible { get => isSeekToNextEditPointButtonVisible; set => Set(ref isSeekToNextEditPointButtonVisible, value); }
        bool isSeekToPrevEditPointButtonVisible = true;
        public bool IsSeekToPrevEditPointButtonVisible { get => isSeekToPrevEditPointButtonVisible; set => Set(ref isSeekToPrevEditPointButtonVisible, value); }
        bool isSeekToNextFrameButtonVisible = true;
        public bool IsSeekToNextFrameButtonVisible { get => isSeekToNextFrameButtonVisible; set => Set(ref isSeekToNextFrameButtonVisible, value); }
        bool isSeekToPrevFrameButtonVisible = true;
        public bool IsSeekToPrevFrameButtonVisible { get => isSeekToPrevFrameButtonVisible; set => Set(ref isSeekToPrevFrameButtonVisible, value); }

        EditorLabelPosition editorLabelPosition = EditorLabelPosition.Center;
        public EditorLabelPosition EditorLabelPosition { get => editorLabelPosition; set => Set(ref editorLabelPosition, value); }

        /// <summary>
        /// Keys of the property-editor groups the user collapsed; a group not listed is open.
        /// </summary>
        ImmutableHashSet<string> collapsedEditorGroups = [];
        /// <summary>
        /// The set is immutable, so a change means assigning a new set through this property; the
        /// contents can't be edited in place.
        /// </summary>
        public ImmutableHashSet<string> CollapsedEditorGroups { get => collapsedEditorGroups; set => Set(ref collapsedEditorGroups, value); }
        /// <summary>
        /// A key missing from the set counts as expanded, so a group never seen before starts open.
        /// </summary>
        public bool IsEditorGroupExpanded(string groupKey) => !CollapsedEditorGroups.Contains(groupKey);
        /// <summary>
        /// Builds a new set with the key removed or added and stores it. Example: from an empty
        /// set, SetEditorGroupExpanded("A", false) stores {"A"}, after which
        /// IsEditorGroupExpanded("A") is false; calling it again with true stores an empty set.
        /// Removing a missing key or adding a present one gives an equal set.
        /// </summary>
        public void SetEditorGroupExpanded(string groupKey, bool isExpanded) => CollapsedEditorGroups = isExpanded ? CollapsedEditorGroups.Remove(groupKey) : CollapsedEditorGroups.Add(groupKey);

        ResamplerMode voiceUpsamplingMode;
        public ResamplerMode VoiceUpsamplingMode { get => voiceUpsamplingMode; set => Set(ref voiceUpsamplingMode, value); }
        /// <summary>
        /// Default becomes Cubic, and any other stored mode comes back unchanged. The Get methods
        /// below follow the same pattern: the property keeps what was stored, Default included, and
        /// code that needs the actual behaviour should call the Get method.
        /// </summary>
        public ResamplerMode GetVoiceUpsamplingMode() => VoiceUpsamplingMode is ResamplerMode.Default ? ResamplerMode.Cubic : VoiceUpsamplingMode;

        InterpolationMode zoomMode = InterpolationMode.Default;
        public InterpolationMode ZoomMode { get => zoomMode; set => Set(ref zoomMode, value); }
        public InterpolationMode GetZoomMode()
        {
            // Reads the field rather than the property, with the same result: Default becomes
            // HighQualityCubic. Initialize turns a stored Anisotropic into Default, so after it
            // runs such settings also resolve to HighQualityCubic here.
            return zoomMode == InterpolationMode.Default ? InterpolationMode.HighQualityCubic : zoomMode;
        }

        AddItemsOrientation addItemsOrientation;
        public AddItemsOrientation AddItemsOrientation
        {
            get => addItemsOrientation;
            set => Set(ref addItemsOrientation, value);
        }
        /// <summary>
        /// Default becomes Vertical.
        /// </summary>
        public AddItemsOrientation GetAddItemsOrientation() => AddItemsOrientation == AddItemsOrientation.Default ? AddItemsOrientation.Vertical : AddItemsOrientation;


        AddFileItemMode addFileItemMode;
        public AddFileItemMode AddFileItemMode
        {
            get => addFileItemMode;
            set => Set(ref addFileItemMode, value);
        }
        /// <summary>
        /// Default becomes Cancel.
        /// </summary>
        public AddFileItemMode GetAddFileItemMode() => AddFileItemMode == AddFileItemMode.Default ? AddFileItemMode.Cancel : AddFileItemMode;

        bool isControlPointVisibilityButtonVisible = true;
        public bool IsControlPointVisibilityButtonVisible { get => isControlPointVisibilityButtonVisible; set => Set(ref isControlPointVisibilityButtonVisible, value); }

        ControlPointVisibility controlPointVisibility;
        public ControlPointVisibility ControlPointVisibility
        {
            get => controlPointVisibility;
            set => Set(ref controlPointVisibility, value);
        }
        /// <summary>
        /// Default becomes OnSelected.
        /// </summary>
        public ControlPointVisibility GetControlPointVisibility() => ControlPointVisibility == ControlPointVisibility.Default ? ControlPointVisibility.OnSelected : ControlPointVisibility;

        bool isRepeatPlayEnabled;
        public bool IsRepeatPlayEnabled { get => isRepeatPlayEnabled; set => Set(ref isRepeatPlayEnabled, value); }

        /// <summary>
        /// Write-only, so Newtonsoft.Json never writes it out and it acts only when assigned. Only
        /// Disabled has an effect, forcing MFSourceReaderMode2 to Disabled; any other value is
        /// ignored.
        /// </summary>
        [Obsolete("古いAPI")]
        public HardwareDecodeMode HardwareDecodeMode
        {
            set
            {
                if (value == HardwareDecodeMode.Disabled)
                {
                    MFSourceReaderMode2 = MFSourceReaderMode.Disabled;
                }
            }
        }
        /// <summary>
        /// Write-only; copies the value into MFSourceReaderMode2 unless that is already Disabled.
        /// If HardwareDecodeMode sets Disabled first, a later value here can't undo it; in the
        /// opposite order, Disabled from HardwareDecodeMode still wins, so either order ends
        /// Disabled.
        /// </summary>
        [Obsolete("古いAPI")]
        public MFSourceReaderMode MFSourceReaderMode
        {
            set
            {
                if(MFSourceReaderMode2 != MFSourceReaderMode.Disabled)
                {
                    MFSourceReaderMode2 = value;
                }
            }
        }
        MFSourceReaderMode mfSourceReaderMode2;
        public MFSourceReaderMode MFSourceReaderMode2
        {
            get => mfSourceReaderMode2;
            set => Set(ref mfSourceReaderMode2, value);
        }
        /// <summary>
        /// Default becomes AdvancedVideoProcessing.
        /// </summary>
        public MFSourceReaderMode GetMFSourceReaderMode2() => MFSourceReaderMode2 == MFSourceReaderMode.Default ? MFSourceReaderMode.AdvancedVideoProcessing : MFSourceReaderMode2;
        bool isReconvertHatsuonOnEnter = true;
        public bool IsReconvertHatsuonOnEnter { get => isReconvertHatsuonOnEnter; set => Set(ref isReconvertHatsuonOnEnter, value); }


        ExoResamplerMode exoResamplerMode;
        public ExoResamplerMode ExoResamplerMode
        {
            get => exoResamplerMode;
            set => Set(ref exoResamplerMode, value);
        }
        /// <summary>
        /// Default becomes AviUtl.
        /// </summary>
        public ExoResamplerMode GetExoResamplerMode() => ExoResamplerMode == ExoResamplerMode.Default ? ExoResamplerMode.AviUtl : ExoResamplerMode;
        bool isAviUtlOutlineEffect;
        public bool IsAviUtlOutlineEffect
        {
            get => isAviUtlOutlineEffect;
            set => Set(ref isAviUtlOutlineEffect, value);
        }
        bool isFixedFpsEnabled;
        public bool IsFixedFpsEnabled
        {
            get => isFixedFpsEnabled;
            set => Set(ref isFixedFpsEnabled, value);
        }
        double backupSpan = 5;
        public double BackupSpan
        {
            get => backupSpan;
            set => Set(ref backupSpan, value);
        }

        int backupLimit = 15;
        /// <summary>
        /// The serialized name is the property name, BackupLimit2, not the field name. Default is
        /// 15.
        /// </summary>
        public int BackupLimit2
        {
            get => backupLimit;
            set => Set(ref backupLimit, value);
        }

        bool isIMECompatibilityMode = true;
        /// <summary>
        /// Serialized as IsIMECompatibilityMode2, whatever the field is called; starts true.
        /// </summary>
        public bool IsIMECompatibilityMode2
        {
            get => isIMECompatibilityMode;
            set => Set(ref isIMECompatibilityMode, value);
        }

        bool isPlaySoundOnCreateMp4FileCompleted = true;
        public bool IsPlaySoundOnCreateMp4FileCompleted
        {
            get => isPlaySoundOnCreateMp4FileCompleted;
            set => Set(ref isPlaySoundOnCreateMp4FileCompleted, value);
        }

        bool isPlaySoundOnCreateExoFileCompleted = true;
        public bool IsPlaySoundOnCreateExoFileCompleted
        {
            get => isPlaySoundOnCreateExoFileCompleted;
            set => Set(ref isPlaySoundOnCreateExoFileCompleted, value);
        }

        ItemSplitSelectionMode itemSplitSelectionMode = ItemSplitSelectionMode.RightOnly;
        public ItemSplitSelectionMode ItemSplitSelectionMode
        {
            get => itemSplitSelectionMode;
            set => Set(ref itemSplitSelectionMode, value);
        }

        Theme theme;
        public Theme Theme 
        { 
            get => theme;
            set => Set(ref theme, value);
        }

        bool isSuccessfulCompletion = true;
        public bool IsSuccessfulCompletion
        {
            get => isSuccessfulCompletion;
            set => Set(ref isSuccessfulCompletion, value);
        }

        bool isYMMPAssociationChecked;
        public bool IsYMMPAssociationChecked
        {
            get => isYMMPAssociationChecked;
            set => Set(ref isYMMPAssociationChecked, value);
        }

        bool isYMMTAssociationChecked;
        public bool IsYMMTAssociationChecked
        {
            get => isYMMTAssociationChecked;
            set => Set(ref isYMMTAssociationChecked, value);
        }

        bool isYMMEAssociationChecked;
        public bool IsYMMEAssociationChecked
        {
            get => isYMMEAssociationChecked;
            set => Set(ref isYMMEAssociationChecked, value);
        }

        /// <summary>
        /// Like the toolbar and meter settings, a fixed instance whose contents change.
        /// </summary>
        public ProxySettings Proxy { get; } = new();

        /// <summary>
        /// Still read by Initialize, which combines it with AreaLayouts and ToolWindowLayouts into
        /// the first MainWindowStates entry when that list is empty. Starts at 900 by 600.
        /// </summary>
        [Obsolete("廃止済み。MainWindowStatesを使用してください")]
        public WindowState MainWindowState { get; } = new(900, 600);

        [Obsolete("廃止済み。MainWindowStatesを使用してください")]
        public AreaLayouts AreaLayouts { get; } = new();

        [Obsolete("廃止済み。MainWindowStatesを使用してください")]
        public ToolWindowLayouts ToolWindowLayouts { get; } = new ToolWindowLayouts();

        bool isProjectVoiceCacheEnabled = true;
        public bool IsProjectVoiceCacheEnabled
        {
            get => isProjectVoiceCacheEnabled;
            set => Set(ref isProjectVoiceCacheEnabled, value);
        }

        [Obsolete("旧API")]
        public string ThumbnailExtension
        {
            // Write-only conversion of a text extension into ThumbnailExtension2: only the exact,
            // case-sensitive ".png" maps to Png, and anything else, such as ".PNG", ".jpg" or
            // null, maps to Jpeg. The Settings. prefix is needed because inside this class
            // ThumbnailExtension names this property, not the enum.
            set => ThumbnailExtension2 = value == ".png" ? Settings.ThumbnailExtension.Png : Settings.ThumbnailExtension.Jpeg;
        }

        /// <summary>
        /// Same qualified enum name as above; Jpeg unless set otherwise.
        /// </summary>
        ThumbnailExtension thumbnailExtension = Settings.ThumbnailExtension.Jpeg;
        public ThumbnailExtension ThumbnailExtension2
        {
            get => thumbnailExtension;
            set => Set(ref thumbnailExtension, value);
        }

        SelectItemOnSeekMode selectItemOnSeekMode;
        public SelectItemOnSeekMode SelectItemOnSeekMode
        {
            get => selectItemOnSeekMode;
            set => Set(ref selectItemOnSeekMode, value);
        }
        DeleteItemSpaceUIVisibility deleteItemSpaceUIVisibility;
        public DeleteItemSpaceUIVisibility DeleteItemSpaceUIVisibility
        {
            get => deleteItemSpaceUIVisibility;
            set => Set(ref deleteItemSpaceUIVisibility, value);
        }
        /// <summary>
        /// Default becomes Disabled, unlike the timeline-space option below, whose Default becomes
        /// Enabled.
        /// </summary>
        public DeleteItemSpaceUIVisibility GetDeleteItemSpaceUIVisibility() => DeleteItemSpaceUIVisibility == DeleteItemSpaceUIVisibility.Default ? DeleteItemSpaceUIVisibility.Disabled : DeleteItemSpaceUIVisibility;
        DeleteTimelineSpaceUIVisibility deleteTimelineSpaceUIVisibility;
        public DeleteTimelineSpaceUIVisibility DeleteTimelineSpaceUIVisibility
        {
            get => deleteTimelineSpaceUIVisibility;
            set => Set(ref deleteTimelineSpaceUIVisibility, value);
        }
        /// <summary>
        /// Default becomes Enabled.
        /// </summary>
        public DeleteTimelineSpaceUIVisibility GetDeleteTimelineSpaceUIVisibility() => DeleteTimelineSpaceUIVisibility == DeleteTimelineSpaceUIVisibility.Default ? DeleteTimelineSpaceUIVisibility.Enabled : DeleteTimelineSpaceUIVisibility;

        TimelineWaveformVisibility timelineWaveformVisibility;
        public TimelineWaveformVisibility TimelineWaveformVisibility
        {
            get => timelineWaveformVisibility;
            set => Set(ref timelineWaveformVisibility, value);
        }
        /// <summary>
        /// Default becomes OnMouseOver.
        /// </summary>
        public TimelineWaveformVisibility GetTimelineWaveformVisibility() => TimelineWaveformVisibility == TimelineWaveformVisibility.Default ? TimelineWaveformVisibility.OnMouseOver : TimelineWaveformVisibility;

        AddSpaceMode addSpaceMode;
        public AddSpaceMode AddSpaceMode
        {
            get => addSpaceMode;
            set => Set(ref addSpaceMode, value);
        }
        bool isThumbnailFileNameWithTimestampEnabled = true;
        public bool IsThumbnailFileNameWithTimestampEnabled 
        { 
            get => isThumbnailFileNameWithTimestampEnabled;
            set => Set(ref isThumbnailFileNameWithTimestampEnabled, value);
        }

        LayerLabelClickMode layerLabelClickMode;
        public LayerLabelClickMode LayerLabelClickMode
        {
            get => layerLabelClickMode;
            set => Set(ref layerLabelClickMode, value);
        }
        /// <summary>
        /// Default becomes ToggleVisibility.
        /// </summary>
        public LayerLabelClickMode GetLayerLabelClickMode() => LayerLabelClickMode == LayerLabelClickMode.Default ? LayerLabelClickMode.ToggleVisibility : LayerLabelClickMode;

        Language language;
        /// <summary>
        /// Stored by name, which the plug-in installer reads; files that hold the number still load.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Language Language
        {
            get => language;
            set => Set(ref language, value);
        }

        /// <summary>
        /// Null means no version is being skipped.
        /// </summary>
        Version? skipVersion = null;
        public Version? SkipVersion
        {
            get => skipVersion;
            set => Set(ref skipVersion, value);
        }
        double uiScale = 100;
        public double UIScale
        {
            get => uiScale;
            set => Set(ref uiScale, value);
        }

        /// <summary>
        /// The peak meter uses the parameterless constructor, while the loudness meter passes its
        /// own seven values, so the two meters start with different settings.
        /// </summary>
        public SoundLevelMeterSettings PeakMeterSettings { get; } = new SoundLevelMeterSettings();
        public SoundLevelMeterSettings LoudnessMeterSettings { get; } = new SoundLevelMeterSettings(false, 0, -12, -12, -45, -14, -25);

        bool isSoundLevelMeterUpdateOnSeekEnabled;
        public bool IsSoundLevelMeterUpdateOnSeekEnabled
        {
            get => isSoundLevelMeterUpdateOnSeekEnabled;
            set => Set(ref isSoundLevelMeterUpdateOnSeekEnabled, value);
        }
        bool isKawaiiMode;
        public bool IsKawaiiMode
        {
            get => isKawaiiMode;
            set => Set(ref isKawaiiMode, value);
        }

        PreviewLockButtonVisibility previewLockButtonVisibility;
        public PreviewLockButtonVisibility PreviewLockButtonVisibility
        {
            get => previewLockButtonVisibility;
            set => Set(ref previewLockButtonVisibility, value);
        }
        /// <summary>
        /// Default becomes Hidden.
        /// </summary>
        public PreviewLockButtonVisibility GetPreviewLockButtonVisibility() => PreviewLockButtonVisibility == PreviewLockButtonVisibility.Default ? PreviewLockButtonVisibility.Hidden : PreviewLockButtonVisibility;

        int undoRedoLimit = 100;
        public int UndoRedoLimit
        {
            get => undoRedoLimit;
            set => Set(ref undoRedoLimit, value);
        }

        /// <summary>
        /// Immutable list: changing the windows means assigning a new list. Initialize adds one
        /// entry built from the obsolete window properties when it is empty.
        /// </summary>
        ImmutableList<MainWindowState> mainWindowStates = [];
        public ImmutableList<MainWindowState> MainWindowStates
        {
            get => mainWindowStates;
            set => Set(ref mainWindowStates, value);
        }

        OpenYMMPFileMode openYMMPFileMode;
        public OpenYMMPFileMode OpenYMMPFileMode
        {
            get => openYMMPFileMode;
            set => Set(ref openYMMPFileMode, value);
        }
        /// <summary>
        /// Default becomes OpenNewWindow.
        /// </summary>
        public OpenYMMPFileMode GetOpenYMMPFileMode() => OpenYMMPFileMode == OpenYMMPFileMode.Default ? OpenYMMPFileMode.OpenNewWindow : OpenYMMPFileMode;
        public TimelineClipboardConfig TimelineClipboardConfig { get; } = new TimelineClipboardConfig();

        bool isAlwaysShowSceneTab = true;
        public bool IsAlwaysShowSceneTab
        {
            get => isAlwaysShowSceneTab;
            set => Set(ref isAlwaysShowSceneTab, value);
        }

        bool isShowAnchorableTitle = true;
        public bool IsShowAnchorableTitle
        {
            get => isShowAnchorableTitle;
            set => Set(ref isShowAnchorableTitle, value);
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        string dockingLayout = string.Empty;
        public string DockingLayout
        {
            get => dockingLayout;
            set => Set(ref dockingLayout, value);
        }

        /// <summary>
        /// Immutable like MainWindowStates; adding or removing presets means assigning a new list.
        /// </summary>
        ImmutableList<DockingLayoutPreset> dockingLayoutPresets = [];
        public ImmutableList<DockingLayoutPreset> DockingLayoutPresets
        {
            get => dockingLayoutPresets;
            set => Set(ref dockingLayoutPresets, value);
        }

        SeekBehavior seekBehavior;
        public SeekBehavior SeekBehavior
        {
            get => seekBehavior;
            set => Set(ref seekBehavior, value);
        }
        /// <summary>
        /// Default becomes Pause.
        /// </summary>
        public SeekBehavior GetSeekBehavior() => SeekBehavior == SeekBehavior.Default ? SeekBehavior.Pause : SeekBehavior;

        NeighborAffectMode resizeNeighborAffectMode;
        public NeighborAffectMode ResizeNeighborAffectMode
        {
            get => resizeNeighborAffectMode;
            set => Set(ref resizeNeighborAffectMode, value);
        }
        /// <summary>
        /// Default becomes None.
        /// </summary>
        public NeighborAffectMode GetResizeNeighborAffectMode() => ResizeNeighborAffectMode == NeighborAffectMode.Default ? NeighborAffectMode.None : ResizeNeighborAffectMode;

        /// <summary>
        /// Only Initialize sets this: true when the stored Version differs from currentVersion,
        /// which includes the case where no version was stored.
        /// </summary>
        public bool IsUpdated { get; private set; }

        /// <summary>
        /// The null-forgiving initializer leaves it null until Initialize fills it.
        /// </summary>
        public string VersionLabel { get; set; } = null!;

        /// <summary>
        /// Read and written through VersionJsonConverter; Initialize compares the loaded value with
        /// currentVersion and then overwrites it.
        /// </summary>
        [JsonConverter(typeof(Json.VersionJsonConverter))]
        public Version Version { get; set; } = null!;

        public override void Initialize()
        {
            // The comparison must come before the assignment on the next line; in the other order
            // it would always be false. The Version != operator accepts null, so a missing stored
            // version counts as updated.
            IsUpdated = Version != currentVersion;
            Version = currentVersion;
            // After the line above, Version equals currentVersion, so the "v???" branch is taken
            // only when currentVersion itself is null; otherwise the label is "v" followed by the
            // version text.
            VersionLabel = Version is not null ? $"v{Version}" : "v???";
            // Seeds only an empty list, so an existing one, even with a single entry, is left
            // alone. Adds six 16:9 sizes, largest first, from 3840x2160 down to 640x360.
            if (!FrameSizePresets.Any())
            {
                FrameSizePresets.Add(new FrameSizePreset(3840, 2160));
                FrameSizePresets.Add(new FrameSizePreset(2560, 1440));
                FrameSizePresets.Add(new FrameSizePreset(1920, 1080));
                FrameSizePresets.Add(new FrameSizePreset(1280, 720));
                FrameSizePresets.Add(new FrameSizePreset(854, 480));
                FrameSizePresets.Add(new FrameSizePreset(640, 360));
            }
            // Sets a stored Anisotropic back to Default, which GetZoomMode resolves to
            // HighQualityCubic.
            if(ZoomMode == InterpolationMode.Anisotropic)
            {
                ZoomMode = InterpolationMode.Default;
            }
            // When no window states exist, one is built from the obsolete single-window size and
            // layouts, so their values carry over; once the list has entries, those properties are
            // no longer read here.
            if (MainWindowStates.IsEmpty)
            {
                MainWindowStates =
                [
                    new(MainWindowState, AreaLayouts, ToolWindowLayouts)
                ];
            }
        }

        /// <summary>
        /// This settings object has no view of its own: HasSettingView is false, and SettingView
        /// returns null in spite of the null-forgiving operator, so callers must check
        /// HasSettingView before using SettingView.
        /// </summary>
        public override SettingsCategory Category => SettingsCategory.None;
        /// <summary>
        /// The display name comes from the localized texts.
        /// </summary>
        public override string Name => Texts.YMMSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => null!;
    }
}
