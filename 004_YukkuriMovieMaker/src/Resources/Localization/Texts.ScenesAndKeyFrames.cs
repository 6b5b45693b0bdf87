/*
 * Exposes a set of read-only static string properties, each of which returns the result of
 * GetString called with a fixed key literal. Every property is expression-bodied and stores
 * nothing, so each read makes a fresh GetString call and returns whatever that call yields at that
 * moment. The properties do not depend on each other, share no state in this code and need no
 * particular call order. Keys fall into runs of related entries, often as Name and Desc pairs. The
 * class also declares the two plugin interfaces named in its header.
 */
namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : Plugin.ILocalizePlugin, Plugin.IPlugin
    {
        /// <summary>
        /// Each key literal matches its property's identifier character for character. The compiler
        /// does not check that match, so editing only the identifier or only the literal makes the
        /// property look up a key its name no longer shows.
        /// </summary>
        public static string VOICEPEAKOoedoChankoName => GetString("VOICEPEAKOoedoChankoName");

        public static string VOICEPEAKMinaseKouName => GetString("VOICEPEAKMinaseKouName");

        public static string VOICEPEAKMinaseRitoName => GetString("VOICEPEAKMinaseRitoName");

        /// <summary>
        /// Emotion entries come as Name and Desc pairs. Each member of a pair makes its own
        /// GetString call with its own key, so reading both costs two lookups, and nothing here
        /// ties one to the other beyond the shared prefix.
        /// </summary>
        public static string VOICEPEAKEmotionHeheheName => GetString("VOICEPEAKEmotionHeheheName");

        public static string VOICEPEAKEmotionHeheheDesc => GetString("VOICEPEAKEmotionHeheheDesc");

        public static string VOICEPEAKEmotionHiyayakaName => GetString("VOICEPEAKEmotionHiyayakaName");

        public static string VOICEPEAKEmotionHiyayakaDesc => GetString("VOICEPEAKEmotionHiyayakaDesc");

        public static string VOICEPEAKEmotionAkachanName => GetString("VOICEPEAKEmotionAkachanName");

        public static string VOICEPEAKEmotionAkachanDesc => GetString("VOICEPEAKEmotionAkachanDesc");

        public static string VOICEPEAKEmotionNakiName => GetString("VOICEPEAKEmotionNakiName");

        public static string VOICEPEAKEmotionNakiDesc => GetString("VOICEPEAKEmotionNakiDesc");

        public static string VOICEPEAKEmotionHangoverName => GetString("VOICEPEAKEmotionHangoverName");

        public static string VOICEPEAKEmotionHangoverDesc => GetString("VOICEPEAKEmotionHangoverDesc");

        /// <summary>
        /// Three developer-mode keys: a heading, a label and an info text. Each is a separate
        /// lookup with no link between them in this class.
        /// </summary>
        public static string DeveloperMode => GetString("DeveloperMode");

        public static string IsDeveloperModeEnabledLabelContent => GetString("IsDeveloperModeEnabledLabelContent");

        public static string DeveloperModeInfo => GetString("DeveloperModeInfo");

        public static string LivingObjects => GetString("LivingObjects");

        public static string Refresh => GetString("Refresh");

        /// <summary>
        /// Sits between the developer-mode and loudness runs. Declaration order has no effect on
        /// lookup, because each getter only passes its own literal to GetString.
        /// </summary>
        public static string ObjectNotReleasedMessage => GetString("ObjectNotReleasedMessage");

        /// <summary>
        /// The loudness run is a heading followed by three mode keys, Disabled, DownOnly and Both.
        /// Each mode is a distinct key, so a caller showing the three choices reads three
        /// properties.
        /// </summary>
        public static string LoudnessNormalizationAndClippingPrevention => GetString("LoudnessNormalizationAndClippingPrevention");

        public static string VolumeAdjustment => GetString("VolumeAdjustment");

        public static string TargetLoudness => GetString("TargetLoudness");

        public static string LoudnessFixModeDisabled => GetString("LoudnessFixModeDisabled");

        public static string LoudnessFixModeDownOnly => GetString("LoudnessFixModeDownOnly");

        public static string LoudnessFixModeBoth => GetString("LoudnessFixModeBoth");

        /// <summary>
        /// The compressor run repeats the mode pattern with Disabled, Auto and Custom keys. It then
        /// pairs several parameter labels with Desc keys, though not every label has a Desc.
        /// </summary>
        public static string Compressor => GetString("Compressor");

        public static string CompressorRatioModeDisabled => GetString("CompressorRatioModeDisabled");

        public static string CompressorRatioModeAuto => GetString("CompressorRatioModeAuto");

        public static string CompressorRatioModeCustom => GetString("CompressorRatioModeCustom");

        public static string CompressorThreshold => GetString("CompressorThreshold");

        public static string CompressorThresholdDesc => GetString("CompressorThresholdDesc");

        public static string CompressorAttackTime => GetString("CompressorAttackTime");

        public static string CompressorReleaseTime => GetString("CompressorReleaseTime");

        /// <summary>
        /// Sits inside the compressor run. Its position does not group it with those keys in any
        /// way the code can see, since every property is looked up on its own.
        /// </summary>
        public static string UndoRedoLimit => GetString("UndoRedoLimit");

        public static string CompressorPeakLimit => GetString("CompressorPeakLimit");

        public static string CompressorPeakLimitDesc => GetString("CompressorPeakLimitDesc");

        public static string CompressorRatio => GetString("CompressorRatio");

        public static string CompressorRatioDesc => GetString("CompressorRatioDesc");

        /// <summary>
        /// Two standalone keys with no Desc partner. Each returns only what GetString gives for its
        /// own literal.
        /// </summary>
        public static string DownMaximumVolume => GetString("DownMaximumVolume");

        public static string UpDownMaximumVolume => GetString("UpDownMaximumVolume");

        /// <summary>
        /// Playback-rate and time-stretch keys. The two algorithm entries are separate lookups that
        /// share only the TimeStretchAlgorithm prefix.
        /// </summary>
        public static string PlaybackRateEffectName => GetString("PlaybackRateEffectName");

        public static string PlaybackRateEffectRateName => GetString("PlaybackRateEffectRateName");

        public static string PlaybackRateEffectRateDesc => GetString("PlaybackRateEffectRateDesc");

        public static string TimeStretchEffectName => GetString("TimeStretchEffectName");

        public static string TimeStretchAlgorithm => GetString("TimeStretchAlgorithm");

        public static string TimeStretchAlgorithmSolaName => GetString("TimeStretchAlgorithmSolaName");

        public static string TimeStretchAlgorithmPhaseVocoderPhaseLockingName => GetString("TimeStretchAlgorithmPhaseVocoderPhaseLockingName");

        /// <summary>
        /// Three pitch unit keys, Percent, Octaves and Semitones, plus a PitchType label. No value
        /// is derived from another here; each unit label is fetched by its own key.
        /// </summary>
        public static string PitchEffectPercent => GetString("PitchEffectPercent");

        public static string PitchEffectOctaves => GetString("PitchEffectOctaves");

        public static string PitchEffectSemitones => GetString("PitchEffectSemitones");

        public static string PitchType => GetString("PitchType");

        public static string Voidoll => GetString("Voidoll");

        /// <summary>
        /// Engine configuration keys come as a group heading, per-option labels and an exception
        /// message key. The message is returned as a plain string, so any placeholders it might
        /// hold are left to the caller.
        /// </summary>
        public static string VOICEVOXVoiceParameterPauseLengthScaleName => GetString("VOICEVOXVoiceParameterPauseLengthScaleName");

        public static string VOICEVOXVoiceParameterPauseLengthScaleDesc => GetString("VOICEVOXVoiceParameterPauseLengthScaleDesc");

        public static string VOICEVOXEngineConfig => GetString("VOICEVOXEngineConfig");

        public static string VOICEVOXEngineConfigExecuteEngine => GetString("VOICEVOXEngineConfigExecuteEngine");

        public static string VOICEVOXEngineConfigUseGpu => GetString("VOICEVOXEngineConfigUseGpu");

        public static string VOICEVOXEngineConfigArguments => GetString("VOICEVOXEngineConfigArguments");

        public static string VOICEVOXEngineTimeoutExceptionMessage => GetString("VOICEVOXEngineTimeoutExceptionMessage");

        public static string AivisSpeechDescription => GetString("AivisSpeechDescription");

        public static string AivisSpeechVoiceParameterTempoDynamicsScaleName => GetString("AivisSpeechVoiceParameterTempoDynamicsScaleName");

        public static string AivisSpeechVoiceParameterTempoDynamicsScaleDesc => GetString("AivisSpeechVoiceParameterTempoDynamicsScaleDesc");

        public static string AivisSpeechVoiceParameterIntonationName => GetString("AivisSpeechVoiceParameterIntonationName");

        public static string AivisSpeechVoiceParameterIntonationDesc => GetString("AivisSpeechVoiceParameterIntonationDesc");

        /// <summary>
        /// Short general keys such as Auto, Enable and Disable are not tied to any feature prefix.
        /// Every caller reading one of them goes through the same single lookup.
        /// </summary>
        public static string Auto => GetString("Auto");

        public static string Enable => GetString("Enable");

        public static string Disable => GetString("Disable");

        public static string DeviceGuardMessage => GetString("DeviceGuardMessage");

        /// <summary>
        /// The clipboard settings run is a category label followed by three AllowPasting keys, one
        /// for each kind named in the identifiers.
        /// </summary>
        public static string YMMSettingsTimelineClipboardCategoryLabelName => GetString("YMMSettingsTimelineClipboardCategoryLabelName");

        public static string AllowPastingText => GetString("AllowPastingText");

        public static string AllowPastingEffect => GetString("AllowPastingEffect");

        public static string AllowPastingFile => GetString("AllowPastingFile");

        /// <summary>
        /// A voice-related run with a speed Name and Desc pair, ApiKey, Reload and actor list
        /// labels. ApiKey here is only the key of a display string and holds no credential.
        /// </summary>
        public static string NijiVoice => GetString("NijiVoice");

        public static string NijiVoiceSpeedName => GetString("NijiVoiceSpeedName");

        public static string NijiVoiceSpeedDesc => GetString("NijiVoiceSpeedDesc");

        public static string ApiKey => GetString("ApiKey");

        public static string Reload => GetString("Reload");

        public static string Actors => GetString("Actors");

        public static string ActorName => GetString("ActorName");

        public static string NijiVoiceSettingsHelpText => GetString("NijiVoiceSettingsHelpText");

        /// <summary>
        /// CommandType keys for window and scene commands each end in Name, and only
        /// CommandTypeAddSceneItem also has a Desc. Callers wanting a description for the others
        /// get nothing from this class.
        /// </summary>
        public static string CommandTypeCreateNewWindowName => GetString("CommandTypeCreateNewWindowName");

        public static string CommandTypeCloseWindowName => GetString("CommandTypeCloseWindowName");

        public static string CommandTypeCreateNewSceneName => GetString("CommandTypeCreateNewSceneName");

        public static string CommandTypeDeleteSceneName => GetString("CommandTypeDeleteSceneName");

        public static string CommandTypeSelectSceneName => GetString("CommandTypeSelectSceneName");

        public static string MainTimelineName => GetString("MainTimelineName");

        public static string SceneName => GetString("SceneName");

        public static string ItemTemplateGroupSceneName => GetString("ItemTemplateGroupSceneName");

        public static string Scene => GetString("Scene");

        public static string SceneGroupName => GetString("SceneGroupName");

        public static string CommandTypeAddSceneItemName => GetString("CommandTypeAddSceneItemName");

        public static string CommandTypeAddSceneItemDesc => GetString("CommandTypeAddSceneItemDesc");

        public static string CommandTypeRenameSceneName => GetString("CommandTypeRenameSceneName");

        public static string SceneMenu => GetString("SceneMenu");

        public static string CommandTypeMoveSceneLeftName => GetString("CommandTypeMoveSceneLeftName");

        public static string CommandTypeMoveSceneRightName => GetString("CommandTypeMoveSceneRightName");

        public static string CommandTypeSelectNextSceneName => GetString("CommandTypeSelectNextSceneName");

        public static string CommandTypeSelectPreviousSceneName => GetString("CommandTypeSelectPreviousSceneName");

        /// <summary>
        /// The scene-tab option is a Name plus a ToolTip rather than a Desc, so the suffix differs
        /// from most other pairs.
        /// </summary>
        public static string IsAlwaysShowSceneTabName => GetString("IsAlwaysShowSceneTabName");

        public static string IsAlwaysShowSceneTabToolTip => GetString("IsAlwaysShowSceneTabToolTip");

        public static string SceneTabSettingsButtonToolTip => GetString("SceneTabSettingsButtonToolTip");

        /// <summary>
        /// Brush parameter keys: a draw-group name followed by one key for each parameter.
        /// ExtendModeX and ExtendModeY are two separate keys, not one key formatted per axis.
        /// </summary>
        public static string BrushParameterDrawGroupName => GetString("BrushParameterDrawGroupName");

        public static string BrushParameterX => GetString("BrushParameterX");

        public static string BrushParameterY => GetString("BrushParameterY");

        public static string BrushParameterOpacity => GetString("BrushParameterOpacity");

        public static string BrushParameterZoom => GetString("BrushParameterZoom");

        public static string BrushParameterAngle => GetString("BrushParameterAngle");

        public static string BrushParameterAspect => GetString("BrushParameterAspect");

        public static string BrushParameterIsInverted => GetString("BrushParameterIsInverted");

        public static string BrushParameterExtendModeX => GetString("BrushParameterExtendModeX");

        public static string BrushParameterExtendModeY => GetString("BrushParameterExtendModeY");

        /// <summary>
        /// The displacement-map run lists three transform-mode keys, then separate X and Y keys for
        /// center and scale. Each axis label is looked up on its own.
        /// </summary>
        public static string DisplacementMapPatternGroupName => GetString("DisplacementMapPatternGroupName");

        public static string DisplacementMapTransformModeMove => GetString("DisplacementMapTransformModeMove");

        public static string DisplacementMapTransformModeRotate => GetString("DisplacementMapTransformModeRotate");

        public static string DisplacementMapTransformModeScale => GetString("DisplacementMapTransformModeScale");

        public static string DisplacementMapEffectAngle => GetString("DisplacementMapEffectAngle");

        public static string DisplacementMapEffectCenterX => GetString("DisplacementMapEffectCenterX");

        public static string DisplacementMapEffectCenterY => GetString("DisplacementMapEffectCenterY");

        public static string DisplacementMapEffectScaleX => GetString("DisplacementMapEffectScaleX");

        public static string DisplacementMapEffectScaleY => GetString("DisplacementMapEffectScaleY");

        public static string DisplacementMapEffectModeName => GetString("DisplacementMapEffectModeName");

        public static string DisplacementMapPatternMapPreview => GetString("DisplacementMapPatternMapPreview");

        /// <summary>
        /// Two further Name and Desc pairs from the same prefix as the earlier voice run. They are
        /// placed apart from it, which has no effect on lookup.
        /// </summary>
        public static string NijiVoiceEmotionalLevelName => GetString("NijiVoiceEmotionalLevelName");

        public static string NijiVoiceEmotionalLevelDesc => GetString("NijiVoiceEmotionalLevelDesc");

        public static string NijiVoiceSoundDurationName => GetString("NijiVoiceSoundDurationName");

        public static string NijiVoiceSoundDurationDesc => GetString("NijiVoiceSoundDurationDesc");

        public static string CommandTypeOpenScenePreviewWindowName => GetString("CommandTypeOpenScenePreviewWindowName");

        public static string OpenPreviewWindow => GetString("OpenPreviewWindow");

        public static string Rename => GetString("Rename");

        public static string Delete => GetString("Delete");

        /// <summary>
        /// A single Name and Desc pair under the BasicNoiseParameter prefix, fetched by two
        /// independent calls.
        /// </summary>
        public static string BasicNoiseParameterBaseAngleName => GetString("BasicNoiseParameterBaseAngleName");

        public static string BasicNoiseParameterBaseAngleDesc => GetString("BasicNoiseParameterBaseAngleDesc");

        /// <summary>
        /// Single-word keys with no shared prefix or Desc partner. Each resolves through one
        /// GetString call.
        /// </summary>
        public static string ChubuTsurugi => GetString("ChubuTsurugi");

        public static string File => GetString("File");

        public static string Timeline => GetString("Timeline");

        public static string Audio => GetString("Audio");

        public static string Zonko => GetString("Zonko");

        /// <summary>
        /// LookAhead is a generic label key, while its description comes from the
        /// compressor-specific CompressorLookAheadDesc key. The label and the description therefore
        /// live under different prefixes.
        /// </summary>
        public static string LookAhead => GetString("LookAhead");

        public static string CompressorLookAheadDesc => GetString("CompressorLookAheadDesc");

        public static string ConfirmDeleteMessage => GetString("ConfirmDeleteMessage");

        public static string CommandTypePlaybackRateResetName => GetString("CommandTypePlaybackRateResetName");

        public static string Front => GetString("Front");

        public static string Back => GetString("Back");

        public static string RenderPlacement => GetString("RenderPlacement");

        /// <summary>
        /// Each of the three frame-number editor modes has a full key and a separate ShortName key,
        /// six lookups in all. This code does not derive the short form from the long one.
        /// </summary>
        public static string FrameNumberEditorModeFrame => GetString("FrameNumberEditorModeFrame");

        public static string FrameNumberEditorModeSeconds => GetString("FrameNumberEditorModeSeconds");

        public static string FrameNumberEditorModeTime => GetString("FrameNumberEditorModeTime");

        public static string FrameNumberEditorModeFrameShortName => GetString("FrameNumberEditorModeFrameShortName");

        public static string FrameNumberEditorModeSecondsShortName => GetString("FrameNumberEditorModeSecondsShortName");

        public static string FrameNumberEditorModeTimeShortName => GetString("FrameNumberEditorModeTimeShortName");

        public static string SwitchUnits => GetString("SwitchUnits");

        /// <summary>
        /// Threshold and Smoothness are generic keys. Their descriptions come from
        /// ChromaKeyEffect-prefixed Desc keys, so a label and its help text are fetched under
        /// unrelated prefixes.
        /// </summary>
        public static string Threshold => GetString("Threshold");

        public static string ChromaKeyEffectThresholdDesc => GetString("ChromaKeyEffectThresholdDesc");

        public static string Smoothness => GetString("Smoothness");

        public static string ChromaKeyEffectSmoothnessDesc => GetString("ChromaKeyEffectSmoothnessDesc");

        public static string ChromaKeyEffectDespillName => GetString("ChromaKeyEffectDespillName");

        public static string ChromaKeyEffectDespillDesc => GetString("ChromaKeyEffectDespillDesc");

        /// <summary>
        /// Easing, log-export and voice-list header keys follow here. DefaultLogFileName returns a
        /// display string from GetString, not a value built from a path.
        /// </summary>
        public static string EasingModeOutInName => GetString("EasingModeOutInName");

        public static string EasingModeOutInDesc => GetString("EasingModeOutInDesc");

        public static string CommandTypeExportLogFileName => GetString("CommandTypeExportLogFileName");

        public static string DefaultLogFileName => GetString("DefaultLogFileName");

        public static string LogExportCompletedMessage => GetString("LogExportCompletedMessage");

        public static string LogFile => GetString("LogFile");

        public static string VoiceListSceneNameHeader => GetString("VoiceListSceneNameHeader");

        public static string VoiceListSceneIDHeader => GetString("VoiceListSceneIDHeader");

        public static string EasingKeyFrameModeNormal => GetString("EasingKeyFrameModeNormal");

        public static string EasingKeyFrameModeInterpolation => GetString("EasingKeyFrameModeInterpolation");

        /// <summary>
        /// The audio-noise run is a type Name and Desc pair, five colour keys and an IsStereo pair.
        /// Each colour is its own key, with no shared formatted string.
        /// </summary>
        public static string AudioNoiseTypeName => GetString("AudioNoiseTypeName");

        public static string AudioNoiseTypeDesc => GetString("AudioNoiseTypeDesc");

        public static string AudioNoiseTypeWhite => GetString("AudioNoiseTypeWhite");

        public static string AudioNoiseTypePink => GetString("AudioNoiseTypePink");

        public static string AudioNoiseTypeBrown => GetString("AudioNoiseTypeBrown");

        public static string AudioNoiseTypeBlue => GetString("AudioNoiseTypeBlue");

        public static string AudioNoiseTypeViolet => GetString("AudioNoiseTypeViolet");

        public static string AudioNoiseIsStereoName => GetString("AudioNoiseIsStereoName");

        public static string AudioNoiseIsStereoDesc => GetString("AudioNoiseIsStereoDesc");

        /// <summary>
        /// Keyframe command keys come as Name and Desc pairs for distributing, splitting, adding
        /// symmetric keyframes and removing all keyframes.
        /// </summary>
        public static string CommandTypeDistributeKeyFramesEvenlyName => GetString("CommandTypeDistributeKeyFramesEvenlyName");

        public static string CommandTypeDistributeKeyFramesEvenlyDesc => GetString("CommandTypeDistributeKeyFramesEvenlyDesc");

        public static string CommandTypeSplitAtKeyFrameName => GetString("CommandTypeSplitAtKeyFrameName");

        public static string CommandTypeSplitAtKeyFrameDesc => GetString("CommandTypeSplitAtKeyFrameDesc");

        public static string CommandTypeSplitAtAllKeyFramesName => GetString("CommandTypeSplitAtAllKeyFramesName");

        public static string CommandTypeSplitAtAllKeyFramesDesc => GetString("CommandTypeSplitAtAllKeyFramesDesc");

        public static string CommandTypeAddSymmetricKeyFramesName => GetString("CommandTypeAddSymmetricKeyFramesName");

        public static string CommandTypeAddSymmetricKeyFramesDesc => GetString("CommandTypeAddSymmetricKeyFramesDesc");

        public static string CommandTypeRemoveAllKeyFramesName => GetString("CommandTypeRemoveAllKeyFramesName");

        public static string CommandTypeRemoveAllKeyFramesDesc => GetString("CommandTypeRemoveAllKeyFramesDesc");

        /// <summary>
        /// The distance-mode run is a setting Name and Desc pair, then four mode pairs. The mode
        /// keys start with Chromakey, not the ChromaKey used for the setting, and each literal
        /// matches its own identifier exactly.
        /// </summary>
        public static string ChromaKeyEffectDistanceModeName => GetString("ChromaKeyEffectDistanceModeName");

        public static string ChromaKeyEffectDistanceModeDesc => GetString("ChromaKeyEffectDistanceModeDesc");

        public static string ChromakeyDistanceModeRGBName => GetString("ChromakeyDistanceModeRGBName");

        public static string ChromakeyDistanceModeRGBDesc => GetString("ChromakeyDistanceModeRGBDesc");

        public static string ChromakeyDistanceModeYUVName => GetString("ChromakeyDistanceModeYUVName");

        public static string ChromakeyDistanceModeYUVDesc => GetString("ChromakeyDistanceModeYUVDesc");

        public static string ChromakeyDistanceModeYUVIgnoreLumaName => GetString("ChromakeyDistanceModeYUVIgnoreLumaName");

        public static string ChromakeyDistanceModeYUVIgnoreLumaDesc => GetString("ChromakeyDistanceModeYUVIgnoreLumaDesc");

        public static string ChromakeyDistanceModeCIEDE2000Name => GetString("ChromakeyDistanceModeCIEDE2000Name");

        public static string ChromakeyDistanceModeCIEDE2000Desc => GetString("ChromakeyDistanceModeCIEDE2000Desc");

        /// <summary>
        /// A Jump easing pair, then voice-prompt and TTS settings keys. The exception message key
        /// returns plain text; raising any exception is left to the caller.
        /// </summary>
        public static string EasingTypeJumpName => GetString("EasingTypeJumpName");

        public static string EasingTypeJumpDesc => GetString("EasingTypeJumpDesc");

        public static string OpenAIVoiceParameterPromptName => GetString("OpenAIVoiceParameterPromptName");

        public static string OpenAIVoiceParameterPromptDesc => GetString("OpenAIVoiceParameterPromptDesc");

        public static string OpenAITTSSettingsModelLabel => GetString("OpenAITTSSettingsModelLabel");

        public static string OpenAITTSSettingsModelNoticeHeader => GetString("OpenAITTSSettingsModelNoticeHeader");

        public static string OpenAITTSSettingsModelNotice => GetString("OpenAITTSSettingsModelNotice");

        public static string OpenAINotSupportedTTSSpeakerExceptionMessage => GetString("OpenAINotSupportedTTSSpeakerExceptionMessage");

        /// <summary>
        /// Template keys include two separate scene-exists messages, one plain and one ending in
        /// As. A caller chooses between them by property, since no formatting or selection happens
        /// here.
        /// </summary>
        public static string ItemTemplateGroupSceneTimelineName => GetString("ItemTemplateGroupSceneTimelineName");

        public static string ItemTemplateGroupSceneTimelineDesc => GetString("ItemTemplateGroupSceneTimelineDesc");

        public static string SaveAsTemplate => GetString("SaveAsTemplate");

        public static string TemplateSceneExistsMessage => GetString("TemplateSceneExistsMessage");

        public static string TemplateSceneExistsMessageAs => GetString("TemplateSceneExistsMessageAs");

        public static string CopyDetailsToClipboard => GetString("CopyDetailsToClipboard");

        public static string Copied => GetString("Copied");

        public static string LineShapeParameterTipShapeFixAngleName => GetString("LineShapeParameterTipShapeFixAngleName");

        public static string LineShapeParameterTipShapeFixAngleDesc => GetString("LineShapeParameterTipShapeFixAngleDesc");

        public static string LineShapeParameterTipShapeAngleName => GetString("LineShapeParameterTipShapeAngleName");

        public static string LineShapeParameterTipShapeAngleDesc => GetString("LineShapeParameterTipShapeAngleDesc");

        /// <summary>
        /// The open-file mode run is a heading key followed by three option keys: default, new
        /// window and current window.
        /// </summary>
        public static string OpenYMMPFileMode => GetString("OpenYMMPFileMode");

        public static string OpenYMMPFileModeDefaultName => GetString("OpenYMMPFileModeDefaultName");

        public static string OpenYMMPFileModeOpenNewWindowName => GetString("OpenYMMPFileModeOpenNewWindowName");

        public static string OpenYMMPFileModeOpenCurrentWindowName => GetString("OpenYMMPFileModeOpenCurrentWindowName");

        public static string LineShapeParameterBaseShapeGroupName => GetString("LineShapeParameterBaseShapeGroupName");

        public static string LineShapeDashStyleCustomName => GetString("LineShapeDashStyleCustomName");

        public static string LineShapeDashStyleCustomDesc => GetString("LineShapeDashStyleCustomDesc");

        public static string LineShapeParameterCustomDashPatternName => GetString("LineShapeParameterCustomDashPatternName");

        public static string LineShapeParameterCustomDashPatternDesc => GetString("LineShapeParameterCustomDashPatternDesc");

        /// <summary>
        /// Engine version keys use underscores, as in V1_7 and V2_0, both in the identifier and in
        /// the literal. The literal is the exact key passed, so the underscore form is what
        /// GetString receives.
        /// </summary>
        public static string AquesTalk1VoiceParameterEngineVersionName => GetString("AquesTalk1VoiceParameterEngineVersionName");

        public static string AquesTalk1VoiceParameterEngineVersionDesc => GetString("AquesTalk1VoiceParameterEngineVersionDesc");

        public static string AquesTalk1EngineVersionV1_7Name => GetString("AquesTalk1EngineVersionV1_7Name");

        public static string AquesTalk1EngineVersionV1_7Desc => GetString("AquesTalk1EngineVersionV1_7Desc");

        public static string AquesTalk1EngineVersionV2_0Name => GetString("AquesTalk1EngineVersionV2_0Name");

        public static string AquesTalk1EngineVersionV2_0Desc => GetString("AquesTalk1EngineVersionV2_0Desc");

        public static string NotInstalled => GetString("NotInstalled");

        /// <summary>
        /// AudioBitRatekb576 keeps its lowercase kb inside both the identifier and the key literal.
        /// </summary>
        public static string AudioBitRatekb576Name => GetString("AudioBitRatekb576Name");

        public static string AudioBitRatekb576Desc => GetString("AudioBitRatekb576Desc");

        /// <summary>
        /// Version-fix keys are a generic FixVersion label, three per-engine labels, and a group
        /// header and message pair.
        /// </summary>
        public static string FixVersion => GetString("FixVersion");

        public static string FixAquesTalk1Version => GetString("FixAquesTalk1Version");

        public static string FixAquesTalk2Version => GetString("FixAquesTalk2Version");

        public static string FixAquesTalk10Version => GetString("FixAquesTalk10Version");

        public static string AboutFixVersionGroupHeader => GetString("AboutFixVersionGroupHeader");

        public static string AboutFixVersionGroupMessage => GetString("AboutFixVersionGroupMessage");

        public static string TemplateSavedMessage => GetString("TemplateSavedMessage");

        /// <summary>
        /// Two separate keys with no shared prefix: one for voice regeneration and one pair for a
        /// hide interval.
        /// </summary>
        public static string RegenerateVoice => GetString("RegenerateVoice");

        public static string HideIntervalName => GetString("HideIntervalName");

        public static string HideIntervalDesc => GetString("HideIntervalDesc");

        /// <summary>
        /// Typewriter direction keys cover FromFirst, FromLast and Random, each as a Name and Desc
        /// pair. They are followed by Display and Hide direction pairs and a group name.
        /// </summary>
        public static string TypewriterAnimationDirectionFromFirstName => GetString("TypewriterAnimationDirectionFromFirstName");

        public static string TypewriterAnimationDirectionFromFirstDesc => GetString("TypewriterAnimationDirectionFromFirstDesc");

        public static string TypewriterAnimationDirectionFromLastName => GetString("TypewriterAnimationDirectionFromLastName");

        public static string TypewriterAnimationDirectionFromLastDesc => GetString("TypewriterAnimationDirectionFromLastDesc");

        public static string TypewriterAnimationDirectionRandomName => GetString("TypewriterAnimationDirectionRandomName");

        public static string TypewriterAnimationDirectionRandomDesc => GetString("TypewriterAnimationDirectionRandomDesc");

        public static string DisplayDirectionName => GetString("DisplayDirectionName");

        public static string DisplayDirectionDesc => GetString("DisplayDirectionDesc");

        public static string HideDirectionName => GetString("HideDirectionName");

        public static string HideDirectionDesc => GetString("HideDirectionDesc");

        public static string TextAnimationGroupName => GetString("TextAnimationGroupName");

        /// <summary>
        /// The literal matches the identifier exactly, so any change in spelling must be made in
        /// both places for the lookup to stay the same.
        /// </summary>
        public static string SupressSendErrorLog => GetString("SupressSendErrorLog");

        /// <summary>
        /// The last two keys add one more voice name and one emotion Name under the earlier
        /// VOICEPEAK prefix. The emotion has no Desc key, unlike most of the emotion entries above.
        /// </summary>
        public static string VOICEPEAKKasaneTetoName => GetString("VOICEPEAKKasaneTetoName");

        public static string VOICEPEAKEmotionTetoOveractiveName => GetString("VOICEPEAKEmotionTetoOveractiveName");
    }
}
