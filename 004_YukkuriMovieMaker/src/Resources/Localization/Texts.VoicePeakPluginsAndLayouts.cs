/*
 * Supplies localized interface text as static string properties on the partial Texts class. Every
 * getter passes GetString a fixed key spelled the same as the property and returns the result
 * directly, with no caching, checking or fallback of its own. Because nothing is stored, each read
 * calls GetString again and shows whatever it yields for that key at that moment.
 */
namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : Plugin.ILocalizePlugin
    {
        /// <summary>
        /// Name and Desc keys come in pairs from here on. Each half is its own key and its own
        /// GetString call, and nothing in these getters ties the two together.
        /// </summary>
        public static string VOICEPEAKEmotionTetoOveractiveDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoOveractiveDesc");
            }
        }
        
        /// <summary>
        /// Keys sharing this prefix are separate lookups. Adding or removing one affects no other
        /// property.
        /// </summary>
        public static string VOICEPEAKEmotionTetoLowKeyName
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoLowKeyName");
            }
        }
        
        public static string VOICEPEAKEmotionTetoLowKeyDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoLowKeyDesc");
            }
        }
        
        public static string VOICEPEAKEmotionTetoWhisperName
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoWhisperName");
            }
        }
        
        public static string VOICEPEAKEmotionTetoWhisperDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoWhisperDesc");
            }
        }
        
        public static string VOICEPEAKEmotionTetoPowerfulName
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoPowerfulName");
            }
        }
        
        public static string VOICEPEAKEmotionTetoPowerfulDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoPowerfulDesc");
            }
        }
        
        public static string VOICEPEAKEmotionTetoSweetName
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoSweetName");
            }
        }
        
        public static string VOICEPEAKEmotionTetoSweetDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionTetoSweetDesc");
            }
        }
        
        /// <summary>
        /// The key is a string literal written apart from the property name. The two agree here,
        /// yet renaming the property alone leaves the lookup key as it was, while changing the
        /// literal alone points the property at a different entry.
        /// </summary>
        public static string TemplateImportSuccessMessage
        {
            get
            {
                return GetString("TemplateImportSuccessMessage");
            }
        }
        
        /// <summary>
        /// The body is identical for every CommandType key below; only the literal passed to
        /// GetString differs between them.
        /// </summary>
        public static string CommandTypeResetAllWindowStatesName
        {
            get
            {
                return GetString("CommandTypeResetAllWindowStatesName");
            }
        }
        
        public static string CommandTypeResetAllWindowStatesDesc
        {
            get
            {
                return GetString("CommandTypeResetAllWindowStatesDesc");
            }
        }
        
        /// <summary>
        /// Four keys share the CompatibilityAPI prefix. They are independent reads with no state
        /// shared between them.
        /// </summary>
        public static string CompatibilityAPIHeaderName
        {
            get
            {
                return GetString("CompatibilityAPIHeaderName");
            }
        }
        
        public static string CompatibilityAPIAboutName
        {
            get
            {
                return GetString("CompatibilityAPIAboutName");
            }
        }
        
        public static string CompatibilityAPIAboutMessage
        {
            get
            {
                return GetString("CompatibilityAPIAboutMessage");
            }
        }
        
        public static string CompatibilityAPIURLName
        {
            get
            {
                return GetString("CompatibilityAPIURLName");
            }
        }
        
        /// <summary>
        /// The returned text is not inspected. Whatever GetString hands back reaches the caller
        /// unchanged.
        /// </summary>
        public static string TranscriptionModeLabel
        {
            get
            {
                return GetString("TranscriptionModeLabel");
            }
        }
        
        public static string TranscriptionExceptionMessage
        {
            get
            {
                return GetString("TranscriptionExceptionMessage");
            }
        }
        
        /// <summary>
        /// StartTime and EndTime are bare keys with no group prefix, so a search by prefix does not
        /// find them alongside their neighbours.
        /// </summary>
        public static string StartTime
        {
            get
            {
                return GetString("StartTime");
            }
        }
        
        public static string EndTime
        {
            get
            {
                return GetString("EndTime");
            }
        }
        
        /// <summary>
        /// The key is the single word Text and is looked up like every other property here.
        /// </summary>
        public static string Text
        {
            get
            {
                return GetString("Text");
            }
        }
        
        public static string AddTextItemToTimeline
        {
            get
            {
                return GetString("AddTextItemToTimeline");
            }
        }
        
        public static string AddVoiceItemToTimeline
        {
            get
            {
                return GetString("AddVoiceItemToTimeline");
            }
        }
        
        public static string SaveSubtitleFile
        {
            get
            {
                return GetString("SaveSubtitleFile");
            }
        }
        
        /// <summary>
        /// The literal matches the property name letter for letter. Only the literal decides which
        /// entry is read, so editing it changes the lookup.
        /// </summary>
        public static string Transcriotion
        {
            get
            {
                return GetString("Transcriotion");
            }
        }
        
        public static string AnalyzeFromCurrentPosition
        {
            get
            {
                return GetString("AnalyzeFromCurrentPosition");
            }
        }
        
        /// <summary>
        /// Two plugin-related labels precede the Slice group.
        /// </summary>
        public static string ThisEffectWasAddedByAPlugin
        {
            get
            {
                return GetString("ThisEffectWasAddedByAPlugin");
            }
        }
        
        public static string PluginEffectCategoryName
        {
            get
            {
                return GetString("PluginEffectCategoryName");
            }
        }
        
        /// <summary>
        /// The Slice keys fall into three parameter labels followed by direction choices (Up, Down,
        /// Alternating) and start choices (Left, Right, Center, Outside), each read separately.
        /// </summary>
        public static string SliceTransitionParameterShiftName
        {
            get
            {
                return GetString("SliceTransitionParameterShiftName");
            }
        }
        
        public static string SliceTransitionParameterDirectionName
        {
            get
            {
                return GetString("SliceTransitionParameterDirectionName");
            }
        }
        
        public static string SliceTransitionParameterStartName
        {
            get
            {
                return GetString("SliceTransitionParameterStartName");
            }
        }
        
        public static string SliceAnimationDirectionUpName
        {
            get
            {
                return GetString("SliceAnimationDirectionUpName");
            }
        }
        
        public static string SliceAnimationDirectionDownName
        {
            get
            {
                return GetString("SliceAnimationDirectionDownName");
            }
        }
        
        public static string SliceAnimationDirectionAlternatingName
        {
            get
            {
                return GetString("SliceAnimationDirectionAlternatingName");
            }
        }
        
        public static string SliceAnimationStartLeftName
        {
            get
            {
                return GetString("SliceAnimationStartLeftName");
            }
        }
        
        public static string SliceAnimationStartRightName
        {
            get
            {
                return GetString("SliceAnimationStartRightName");
            }
        }
        
        public static string SliceAnimationStartCenterName
        {
            get
            {
                return GetString("SliceAnimationStartCenterName");
            }
        }
        
        public static string SliceAnimationStartOutsideName
        {
            get
            {
                return GetString("SliceAnimationStartOutsideName");
            }
        }
        
        /// <summary>
        /// Three file-type labels share one prefix and follow the same lookup pattern.
        /// </summary>
        public static string YMM4ProjectFile
        {
            get
            {
                return GetString("YMM4ProjectFile");
            }
        }
        
        public static string YMM4TemplateFile
        {
            get
            {
                return GetString("YMM4TemplateFile");
            }
        }
        
        public static string YMM4PluginFile
        {
            get
            {
                return GetString("YMM4PluginFile");
            }
        }
        
        /// <summary>
        /// The Waveform keys cover group names first, then the two data types, Spectrum and
        /// Waveform.
        /// </summary>
        public static string WaveformAudioSourceGroupName
        {
            get
            {
                return GetString("WaveformAudioSourceGroupName");
            }
        }
        
        public static string WaveformDisplayTypeGroupName
        {
            get
            {
                return GetString("WaveformDisplayTypeGroupName");
            }
        }
        
        public static string WaveformDrawGroupName
        {
            get
            {
                return GetString("WaveformDrawGroupName");
            }
        }
        
        public static string WaveformDataTypeSpectrumName
        {
            get
            {
                return GetString("WaveformDataTypeSpectrumName");
            }
        }
        
        public static string WaveformDataTypeWaveformName
        {
            get
            {
                return GetString("WaveformDataTypeWaveformName");
            }
        }
        
        /// <summary>
        /// The AudioSpectrumShapeParameter keys are mostly Name keys. Duration alone also has a
        /// Desc key.
        /// </summary>
        public static string AudioSpectrumShapeParameterWaveformDataTypeName
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterWaveformDataTypeName");
            }
        }
        
        public static string AudioSpectrumShapeParameterDurationName
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterDurationName");
            }
        }
        
        public static string AudioSpectrumShapeParameterDurationDesc
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterDurationDesc");
            }
        }
        
        public static string AudioSpectrumShapeParameterWaveformResolutionName
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterWaveformResolutionName");
            }
        }
        
        public static string AudioSpectrumShapeParameterChannelName
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterChannelName");
            }
        }
        
        public static string AudioSpectrumShapeParameterAbsoluteName
        {
            get
            {
                return GetString("AudioSpectrumShapeParameterAbsoluteName");
            }
        }
        
        /// <summary>
        /// Three channel choices, Both, Left and Right, each with its own key.
        /// </summary>
        public static string WaveformChannelBothName
        {
            get
            {
                return GetString("WaveformChannelBothName");
            }
        }
        
        public static string WaveformChannelLeftName
        {
            get
            {
                return GetString("WaveformChannelLeftName");
            }
        }
        
        public static string WaveformChannelRightName
        {
            get
            {
                return GetString("WaveformChannelRightName");
            }
        }
        
        /// <summary>
        /// EdgeOnly has a Name/Desc pair, while the following IsLineOnly key has a Name only.
        /// </summary>
        public static string BlocksAudioSpectrumParameterEdgeOnlyName
        {
            get
            {
                return GetString("BlocksAudioSpectrumParameterEdgeOnlyName");
            }
        }
        
        public static string BlocksAudioSpectrumParameterEdgeOnlyDesc
        {
            get
            {
                return GetString("BlocksAudioSpectrumParameterEdgeOnlyDesc");
            }
        }
        
        public static string BezierAudioSpectrumParameterIsLineOnlyName
        {
            get
            {
                return GetString("BezierAudioSpectrumParameterIsLineOnlyName");
            }
        }
        
        /// <summary>
        /// Two import commands share one prefix and differ only in their last word, TextItem or
        /// VoiceItem.
        /// </summary>
        public static string CommandTypeImportSubtitleFileAsTextItemName
        {
            get
            {
                return GetString("CommandTypeImportSubtitleFileAsTextItemName");
            }
        }
        
        public static string CommandTypeImportSubtitleFileAsVoiceItemName
        {
            get
            {
                return GetString("CommandTypeImportSubtitleFileAsVoiceItemName");
            }
        }
        
        public static string IncludeCharacterNameInSubtitles
        {
            get
            {
                return GetString("IncludeCharacterNameInSubtitles");
            }
        }
        
        public static string SceneList
        {
            get
            {
                return GetString("SceneList");
            }
        }
        
        public static string VOICEPEAKNatsukiKarinName
        {
            get
            {
                return GetString("VOICEPEAKNatsukiKarinName");
            }
        }
        
        public static string VOICEPEAKHanakumaChifuyuName
        {
            get
            {
                return GetString("VOICEPEAKHanakumaChifuyuName");
            }
        }
        
        /// <summary>
        /// Three Name/Desc pairs follow. Each Desc key is read by the property right after its Name
        /// key.
        /// </summary>
        public static string VOICEPEAKEmotionBuchigireName
        {
            get
            {
                return GetString("VOICEPEAKEmotionBuchigireName");
            }
        }
        
        public static string VOICEPEAKEmotionBuchigireDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionBuchigireDesc");
            }
        }
        
        public static string VOICEPEAKEmotionNagekiName
        {
            get
            {
                return GetString("VOICEPEAKEmotionNagekiName");
            }
        }
        
        public static string VOICEPEAKEmotionNagekiDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionNagekiDesc");
            }
        }
        
        public static string VOICEPEAKEmotionSagesumiName
        {
            get
            {
                return GetString("VOICEPEAKEmotionSagesumiName");
            }
        }
        
        public static string VOICEPEAKEmotionSagesumiDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionSagesumiDesc");
            }
        }
        
        public static string Rito
        {
            get
            {
                return GetString("Rito");
            }
        }
        
        public static string KurosawaKohaku
        {
            get
            {
                return GetString("KurosawaKohaku");
            }
        }
        
        public static string Yureichan
        {
            get
            {
                return GetString("Yureichan");
            }
        }
        
        public static string TohokuZunko
        {
            get
            {
                return GetString("TohokuZunko");
            }
        }
        
        public static string TohokuKiritan
        {
            get
            {
                return GetString("TohokuKiritan");
            }
        }
        
        public static string TohokuItako
        {
            get
            {
                return GetString("TohokuItako");
            }
        }
        
        /// <summary>
        /// The key for a column header, read the same way as the labels around it.
        /// </summary>
        public static string FontSettingsDisplayColumnHeader
        {
            get
            {
                return GetString("FontSettingsDisplayColumnHeader");
            }
        }
        
        /// <summary>
        /// Two slider mode names and a delete prompt for presets; the prompt is returned as stored,
        /// with no formatting applied here.
        /// </summary>
        public static string AnimationSliderLinearBezierName
        {
            get
            {
                return GetString("AnimationSliderLinearBezierName");
            }
        }
        
        public static string AnimationSliderInterpolationBezierName
        {
            get
            {
                return GetString("AnimationSliderInterpolationBezierName");
            }
        }
        
        public static string DeleteBezierAnimationPresetMessage
        {
            get
            {
                return GetString("DeleteBezierAnimationPresetMessage");
            }
        }
        
        public static string Zoom
        {
            get
            {
                return GetString("Zoom");
            }
        }
        
        public static string Menu
        {
            get
            {
                return GetString("Menu");
            }
        }
        
        /// <summary>
        /// AddControlPoint and DeleteControlPoint are separate keys, so their texts are maintained
        /// independently.
        /// </summary>
        public static string AddControlPoint
        {
            get
            {
                return GetString("AddControlPoint");
            }
        }
        
        public static string DeleteControlPoint
        {
            get
            {
                return GetString("DeleteControlPoint");
            }
        }
        
        public static string Untitled
        {
            get
            {
                return GetString("Untitled");
            }
        }
        
        public static string InputPresetName
        {
            get
            {
                return GetString("InputPresetName");
            }
        }
        
        public static string EditTimeControl
        {
            get
            {
                return GetString("EditTimeControl");
            }
        }
        
        public static string QuadraticBezierMode
        {
            get
            {
                return GetString("QuadraticBezierMode");
            }
        }
        
        public static string AddControlPointGestureText
        {
            get
            {
                return GetString("AddControlPointGestureText");
            }
        }
        
        /// <summary>
        /// Three menu headers: Copy, Paste and Reset.
        /// </summary>
        public static string CopyMenuHeader
        {
            get
            {
                return GetString("CopyMenuHeader");
            }
        }
        
        public static string PasteMenuHeader
        {
            get
            {
                return GetString("PasteMenuHeader");
            }
        }
        
        public static string ResetMenuHeader
        {
            get
            {
                return GetString("ResetMenuHeader");
            }
        }
        
        /// <summary>
        /// A Name/Desc pair for a processing-algorithm parameter.
        /// </summary>
        public static string COEIROINK2VoiceParameterProcessingAlgorithmName
        {
            get
            {
                return GetString("COEIROINK2VoiceParameterProcessingAlgorithmName");
            }
        }
        
        public static string COEIROINK2VoiceParameterProcessingAlgorithmDesc
        {
            get
            {
                return GetString("COEIROINK2VoiceParameterProcessingAlgorithmDesc");
            }
        }
        
        /// <summary>
        /// Two file-selector menu headers, kept apart from the general Copy and Paste headers above
        /// because their keys differ.
        /// </summary>
        public static string FileSelectorCopyPathMenuHeader
        {
            get
            {
                return GetString("FileSelectorCopyPathMenuHeader");
            }
        }
        
        public static string FileSelectorPasteMenuHeader
        {
            get
            {
                return GetString("FileSelectorPasteMenuHeader");
            }
        }
        
        /// <summary>
        /// A Name/Desc pair for saving a scene as a template.
        /// </summary>
        public static string CommandTypeSaveSceneAsTemplateName
        {
            get
            {
                return GetString("CommandTypeSaveSceneAsTemplateName");
            }
        }
        
        public static string CommandTypeSaveSceneAsTemplateDesc
        {
            get
            {
                return GetString("CommandTypeSaveSceneAsTemplateDesc");
            }
        }
        
        /// <summary>
        /// The layout preset commands come as four Name/Desc pairs: Save, Load, Delete and Rename.
        /// </summary>
        public static string CommandTypeSaveLayoutPresetName
        {
            get
            {
                return GetString("CommandTypeSaveLayoutPresetName");
            }
        }
        
        public static string CommandTypeSaveLayoutPresetDesc
        {
            get
            {
                return GetString("CommandTypeSaveLayoutPresetDesc");
            }
        }
        
        public static string CommandTypeLoadLayoutPresetName
        {
            get
            {
                return GetString("CommandTypeLoadLayoutPresetName");
            }
        }
        
        public static string CommandTypeLoadLayoutPresetDesc
        {
            get
            {
                return GetString("CommandTypeLoadLayoutPresetDesc");
            }
        }
        
        public static string CommandTypeDeleteLayoutPresetName
        {
            get
            {
                return GetString("CommandTypeDeleteLayoutPresetName");
            }
        }
        
        public static string CommandTypeDeleteLayoutPresetDesc
        {
            get
            {
                return GetString("CommandTypeDeleteLayoutPresetDesc");
            }
        }
        
        public static string CommandTypeRenameLayoutPresetName
        {
            get
            {
                return GetString("CommandTypeRenameLayoutPresetName");
            }
        }
        
        public static string CommandTypeRenameLayoutPresetDesc
        {
            get
            {
                return GetString("CommandTypeRenameLayoutPresetDesc");
            }
        }
        
        /// <summary>
        /// Two menu headers, Layout and Preset.
        /// </summary>
        public static string LayoutMenuHeader
        {
            get
            {
                return GetString("LayoutMenuHeader");
            }
        }
        
        public static string PresetMenuHeader
        {
            get
            {
                return GetString("PresetMenuHeader");
            }
        }
        
        /// <summary>
        /// A Name/Desc pair for renaming a template, followed by an overwrite prompt.
        /// </summary>
        public static string CommandTypeRenameTemplateName
        {
            get
            {
                return GetString("CommandTypeRenameTemplateName");
            }
        }
        
        public static string CommandTypeRenameTemplateDesc
        {
            get
            {
                return GetString("CommandTypeRenameTemplateDesc");
            }
        }
        
        public static string OverwriteTemplateMessage
        {
            get
            {
                return GetString("OverwriteTemplateMessage");
            }
        }
        
        public static string ShowToolTitle
        {
            get
            {
                return GetString("ShowToolTitle");
            }
        }
        
        /// <summary>
        /// The PluginType keys form six Name/Desc pairs: Transition, Shape, Tachie, Brush,
        /// Transcription and Other.
        /// </summary>
        public static string PluginTypeTransitionName
        {
            get
            {
                return GetString("PluginTypeTransitionName");
            }
        }
        
        public static string PluginTypeTransitionDesc
        {
            get
            {
                return GetString("PluginTypeTransitionDesc");
            }
        }
        
        public static string PluginTypeShapeName
        {
            get
            {
                return GetString("PluginTypeShapeName");
            }
        }
        
        public static string PluginTypeShapeDesc
        {
            get
            {
                return GetString("PluginTypeShapeDesc");
            }
        }
        
        public static string PluginTypeTachieName
        {
            get
            {
                return GetString("PluginTypeTachieName");
            }
        }
        
        public static string PluginTypeTachieDesc
        {
            get
            {
                return GetString("PluginTypeTachieDesc");
            }
        }
        
        public static string PluginTypeBrushName
        {
            get
            {
                return GetString("PluginTypeBrushName");
            }
        }
        
        public static string PluginTypeBrushDesc
        {
            get
            {
                return GetString("PluginTypeBrushDesc");
            }
        }
        
        public static string PluginTypeTranscriptionName
        {
            get
            {
                return GetString("PluginTypeTranscriptionName");
            }
        }
        
        public static string PluginTypeTranscriptionDesc
        {
            get
            {
                return GetString("PluginTypeTranscriptionDesc");
            }
        }
        
        public static string PluginTypeOtherName
        {
            get
            {
                return GetString("PluginTypeOtherName");
            }
        }
        
        public static string PluginTypeOtherDesc
        {
            get
            {
                return GetString("PluginTypeOtherDesc");
            }
        }
        
        /// <summary>
        /// A docking message, followed by the reset-layout command pair and its confirmation
        /// message.
        /// </summary>
        public static string AvalonDockDockingMessage
        {
            get
            {
                return GetString("AvalonDockDockingMessage");
            }
        }
        
        public static string CommandTypeResetLayoutName
        {
            get
            {
                return GetString("CommandTypeResetLayoutName");
            }
        }
        
        public static string CommandTypeResetLayoutDesc
        {
            get
            {
                return GetString("CommandTypeResetLayoutDesc");
            }
        }
        
        public static string ResetLayoutMessage
        {
            get
            {
                return GetString("ResetLayoutMessage");
            }
        }
        
        /// <summary>
        /// Two blocked-state messages, each under its own key.
        /// </summary>
        public static string AnnielBlockedMessage
        {
            get
            {
                return GetString("AnnielBlockedMessage");
            }
        }
        
        public static string SpeakerBlockedMessage
        {
            get
            {
                return GetString("SpeakerBlockedMessage");
            }
        }
        
        /// <summary>
        /// A short title key and a longer message key, read separately.
        /// </summary>
        public static string COEIROINK2FailedToAddCharacters
        {
            get
            {
                return GetString("COEIROINK2FailedToAddCharacters");
            }
        }
        
        public static string COEIROINK2FailedToAddCharactersMessage
        {
            get
            {
                return GetString("COEIROINK2FailedToAddCharactersMessage");
            }
        }
        
        /// <summary>
        /// Warning and failure messages follow. Each is returned as stored, so any placeholders in
        /// the text are left for the caller to fill.
        /// </summary>
        public static string UserWarningExceptionMessage
        {
            get
            {
                return GetString("UserWarningExceptionMessage");
            }
        }
        
        public static string FailedToDownloadResourcesMessage
        {
            get
            {
                return GetString("FailedToDownloadResourcesMessage");
            }
        }
        
        public static string PreaseWaitAndRetryMessage
        {
            get
            {
                return GetString("PreaseWaitAndRetryMessage");
            }
        }
        
        public static string DiskFullMessage
        {
            get
            {
                return GetString("DiskFullMessage");
            }
        }
        
        public static string FailedToCopy
        {
            get
            {
                return GetString("FailedToCopy");
            }
        }
        
        /// <summary>
        /// One SeekBehavior label followed by three option names: Default, Pause and
        /// PreservePlaybackState.
        /// </summary>
        public static string SeekBehavior
        {
            get
            {
                return GetString("SeekBehavior");
            }
        }
        
        public static string SeekBehaviorDefaultName
        {
            get
            {
                return GetString("SeekBehaviorDefaultName");
            }
        }
        
        public static string SeekBehaviorPauseName
        {
            get
            {
                return GetString("SeekBehaviorPauseName");
            }
        }
        
        public static string SeekBehaviorPreservePlaybackStateName
        {
            get
            {
                return GetString("SeekBehaviorPreservePlaybackStateName");
            }
        }
        
        /// <summary>
        /// Three delete commands, each with only a Name key.
        /// </summary>
        public static string CommandTypeDeleteAllLayerSpacesName
        {
            get
            {
                return GetString("CommandTypeDeleteAllLayerSpacesName");
            }
        }
        
        public static string CommandTypeDeleteAllTimelineSpacesName
        {
            get
            {
                return GetString("CommandTypeDeleteAllTimelineSpacesName");
            }
        }
        
        public static string CommandTypeDeleteIsolatedRangesName
        {
            get
            {
                return GetString("CommandTypeDeleteIsolatedRangesName");
            }
        }
        
        /// <summary>
        /// A label for resizing, followed by three mode names: Default, None and Stretch.
        /// </summary>
        public static string ResizeNeighborAffect
        {
            get
            {
                return GetString("ResizeNeighborAffect");
            }
        }
        
        public static string NeighborAffectModeDefaultName
        {
            get
            {
                return GetString("NeighborAffectModeDefaultName");
            }
        }
        
        public static string NeighborAffectModeNoneName
        {
            get
            {
                return GetString("NeighborAffectModeNoneName");
            }
        }
        
        public static string NeighborAffectModeStretchName
        {
            get
            {
                return GetString("NeighborAffectModeStretchName");
            }
        }
        
        /// <summary>
        /// The InOutTransition keys: an angle name, then a Name/Desc pair for the fixed covering
        /// scale.
        /// </summary>
        public static string InOutTransitionEffectAngleName
        {
            get
            {
                return GetString("InOutTransitionEffectAngleName");
            }
        }
        
        public static string InOutTransitionIsFixedCoveringScaleName
        {
            get
            {
                return GetString("InOutTransitionIsFixedCoveringScaleName");
            }
        }
        
        public static string InOutTransitionIsFixedCoveringScaleDesc
        {
            get
            {
                return GetString("InOutTransitionIsFixedCoveringScaleDesc");
            }
        }
        
        /// <summary>
        /// The last key in this part of the class follows the same pattern: a fresh GetString call
        /// on every read.
        /// </summary>
        public static string IgnoreKnownBenign
        {
            get
            {
                return GetString("IgnoreKnownBenign");
            }
        }
    }
}
