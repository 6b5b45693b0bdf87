/*
 * Exposes text strings as static read-only properties of the Texts class. Each getter passes its
 * own property name, as a string literal, to GetString and returns the result unchanged. The
 * entries cover playback rate, crash effects, delete commands, triangle and quadrilateral shapes,
 * time-left messages, memory figures, captions, seeking, italics, always-on-top flags, base points
 * and vertical zoom. Nothing is stored, so every read performs a fresh lookup, and the properties
 * share no state and need no call order. Because each key is a separate literal, renaming a
 * property does not change the key it looks up.
 */
using System.Windows;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin
    {
        /// <summary>
        /// The getter is only the GetString call, so the literal is its whole contract: the backing
        /// entry must carry exactly the key "BaseLineLeftName" for this property to return it. The
        /// same holds for every property below. Declaration order here has no effect on behaviour,
        /// so new entries can go anywhere in the class.
        /// </summary>
        public static string BaseLineLeftName => GetString("BaseLineLeftName");
        public static string BaseLineLeftDesc => GetString("BaseLineLeftDesc");
        public static string SkewCenterPointLeftName => GetString("SkewCenterPointLeftName");
        public static string SkewCenterPointLeftDesc => GetString("SkewCenterPointLeftDesc");
        /// <summary>
        /// Name and Desc are two independent lookups, so a caller that shows both makes two
        /// GetString calls. A value existing for one key says nothing about the other, and editing
        /// one leaves its partner unchanged.
        /// </summary>
        public static string BlendDifferenceName => GetString("BlendDifferenceName");
        public static string BlendDifferenceDesc => GetString("BlendDifferenceDesc");
        /// <summary>
        /// These are properties rather than const fields, so they are read at run time. They cannot
        /// be used directly as attribute arguments, because C# requires those to be compile-time
        /// constants.
        /// </summary>
        public static string PlayButtonToolTip => GetString("PlayButtonToolTip");
        public static string CommandTypePlayPauseName => GetString("CommandTypePlayPauseName");
        public static string CommandTypePlayPauseDesc => GetString("CommandTypePlayPauseDesc");
        /// <summary>
        /// The command-type entries follow the pattern CommandType plus the command plus Name or
        /// Desc. When a property is added for a new command, its literal has to follow the exact
        /// spelling used in the backing entry, since the literal is passed through as written.
        /// </summary>
        public static string CommandTypeSplitCurrentPositionName => GetString("CommandTypeSplitCurrentPositionName");
        public static string CommandTypeSplitCurrentPositionDesc => GetString("CommandTypeSplitCurrentPositionDesc");
        /// <summary>
        /// Audio, video and voice items each get their own ContentOffset key pair, even where the
        /// wording might match. Changing the text for one item kind leaves the other two untouched.
        /// </summary>
        public static string AudioItemContentOffsetName => GetString("AudioItemContentOffsetName");
        public static string AudioItemContentOffsetDesc => GetString("AudioItemContentOffsetDesc");
        public static string VideoItemContentOffsetName => GetString("VideoItemContentOffsetName");
        public static string VideoItemContentOffsetDesc => GetString("VideoItemContentOffsetDesc");
        public static string VoiceItemContentOffsetName => GetString("VoiceItemContentOffsetName");
        public static string VoiceItemContentOffsetDesc => GetString("VoiceItemContentOffsetDesc");
        /// <summary>
        /// The matching Desc for this key is declared further down, next to
        /// TextureEffectPlaybackRateDesc. Pairing is by key alone, not by position, so moving
        /// either line changes nothing.
        /// </summary>
        public static string BackgroundImageEffectPlaybackRateName => GetString("BackgroundImageEffectPlaybackRateName");
        /// <summary>
        /// The Crash and InOutCrash prefixes make separate keys. Each effect's playback-rate label
        /// and description is looked up on its own, and one can be present without the other.
        /// </summary>
        public static string CrashEffectPlaybackRateName => GetString("CrashEffectPlaybackRateName");
        public static string CrashEffectPlaybackRateDesc => GetString("CrashEffectPlaybackRateDesc");
        public static string InOutCrashEffectPlaybackRateName => GetString("InOutCrashEffectPlaybackRateName");
        public static string InOutCrashEffectPlaybackRateDesc => GetString("InOutCrashEffectPlaybackRateDesc");
        public static string TextureEffectPlaybackRateName => GetString("TextureEffectPlaybackRateName");
        public static string AudioItemPlaybackRateName => GetString("AudioItemPlaybackRateName");
        public static string AudioItemPlaybackRateDesc => GetString("AudioItemPlaybackRateDesc");
        public static string VideoItemPlaybackRateName => GetString("VideoItemPlaybackRateName");
        public static string VideoItemPlaybackRateDesc => GetString("VideoItemPlaybackRateDesc");
        public static string BackgroundImageEffectPlaybackRateDesc => GetString("BackgroundImageEffectPlaybackRateDesc");
        public static string TextureEffectPlaybackRateDesc => GetString("TextureEffectPlaybackRateDesc");
        /// <summary>
        /// Rate-down and rate-up are separate Name/Desc pairs. The getters only fetch text; nothing
        /// here changes any playback rate.
        /// </summary>
        public static string CommandTypePlaybackRateDownName => GetString("CommandTypePlaybackRateDownName");
        public static string CommandTypePlaybackRateDownDesc => GetString("CommandTypePlaybackRateDownDesc");
        public static string CommandTypePlaybackRateUpName => GetString("CommandTypePlaybackRateUpName");
        public static string CommandTypePlaybackRateUpDesc => GetString("CommandTypePlaybackRateUpDesc");
        public static string AnimationTachieManagerReloadButtonToolTip => GetString("AnimationTachieManagerReloadButtonToolTip");
        /// <summary>
        /// The uppercase VOICEVOX prefix is part of the literal and is passed as written. A
        /// property spelled differently would look up a different key.
        /// </summary>
        public static string VOICEVOXReloadButtonToolTip => GetString("VOICEVOXReloadButtonToolTip");
        public static string VOICEVOXReloadingMessage => GetString("VOICEVOXReloadingMessage");
        /// <summary>
        /// The recent-projects jump-list category, the menu headers and the button tooltip are four
        /// distinct keys. Each UI spot that shows recent items reads its own text.
        /// </summary>
        public static string RecentProjectsJumpListCategoryName => GetString("RecentProjectsJumpListCategoryName");
        public static string RecentProjectsMenuHeader => GetString("RecentProjectsMenuHeader");
        public static string RecentFilesButtonToolTip => GetString("RecentFilesButtonToolTip");
        public static string RecentFilesMenuHeader => GetString("RecentFilesMenuHeader");
        /// <summary>
        /// B-frame count and GOP size labels are plain lookups. Any numeric limits for these encode
        /// settings are not checked or held here.
        /// </summary>
        public static string EncodeMaxBFrameCountLabelContent => GetString("EncodeMaxBFrameCountLabelContent");
        public static string EncodeMaxGOPSizeLabelContent => GetString("EncodeMaxGOPSizeLabelContent");
        /// <summary>
        /// Saturation and chroma have separate label keys, so each can carry its own wording
        /// wherever the color picker shows one or the other.
        /// </summary>
        public static string ColorPickerSaturationLabel => GetString("ColorPickerSaturationLabel");
        public static string ColorPickerChromaLabel => GetString("ColorPickerChromaLabel");
        /// <summary>
        /// InOutCrashEffectLabel and InOutCrashEffectName are two keys for the same effect. They
        /// can return different text, so callers must read the one meant for their spot.
        /// </summary>
        public static string InOutCrashEffectLabel => GetString("InOutCrashEffectLabel");
        public static string InOutCrashEffectName => GetString("InOutCrashEffectName");
        public static string CrashEffectName => GetString("CrashEffectName");
        public static string CrashGroupName => GetString("CrashGroupName");
        public static string CrashFromGroupName => GetString("CrashFromGroupName");
        /// <summary>
        /// For the crash axes only the Desc half is declared in this file: X, Y and Z, each for
        /// Crash and InOutCrash, six lookups in all. The suffix is part of the key, so these return
        /// description entries only.
        /// </summary>
        public static string CrashEffectZDesc => GetString("CrashEffectZDesc");
        public static string InOutCrashEffectZDesc => GetString("InOutCrashEffectZDesc");
        public static string CrashEffectXDesc => GetString("CrashEffectXDesc");
        public static string InOutCrashEffectXDesc => GetString("InOutCrashEffectXDesc");
        public static string CrashEffectYDesc => GetString("CrashEffectYDesc");
        public static string InOutCrashEffectYDesc => GetString("InOutCrashEffectYDesc");
        /// <summary>
        /// The command to open the temporary directory only has its Name and Desc fetched here; no
        /// directory is touched by reading these properties.
        /// </summary>
        public static string CommandTypeOpenTemporaryDirectoryName => GetString("CommandTypeOpenTemporaryDirectoryName");
        public static string CommandTypeOpenTemporaryDirectoryDesc => GetString("CommandTypeOpenTemporaryDirectoryDesc");
        /// <summary>
        /// Column header and menu header entries are ordinary lookups. They are fetched afresh on
        /// each read, like every other property here.
        /// </summary>
        public static string ResourceIdColumnHeader => GetString("ResourceIdColumnHeader");
        public static string SaveContentIdListMenuHeader => GetString("SaveContentIdListMenuHeader");
        /// <summary>
        /// The delete-related entries use different suffixes (ButtonContent, ButtonToolTip,
        /// MenuHeader, Name/Desc). Each screen has its own key, so retexting one button does not
        /// affect the others.
        /// </summary>
        public static string PsdTachieManagerDeleteButtonContent => GetString("PsdTachieManagerDeleteButtonContent");
        public static string CommandTypeDeleteName => GetString("CommandTypeDeleteName");
        public static string CommandTypeDeleteDesc => GetString("CommandTypeDeleteDesc");
        public static string CommandTypeDeleteCharacterName => GetString("CommandTypeDeleteCharacterName");
        public static string CommandTypeDeleteCharacterDesc => GetString("CommandTypeDeleteCharacterDesc");
        public static string DictionaryDeleteButtonContent => GetString("DictionaryDeleteButtonContent");
        public static string CoeFontDeleteButtonToolTip => GetString("CoeFontDeleteButtonToolTip");
        public static string GoogleTTSDeleteButtonContent => GetString("GoogleTTSDeleteButtonContent");
        public static string AzureDeleteButtonContent => GetString("AzureDeleteButtonContent");
        public static string VOICEVOXDeleteButtonContent => GetString("VOICEVOXDeleteButtonContent");
        public static string EffectDeleteButtonToolTip => GetString("EffectDeleteButtonToolTip");
        public static string ColorPickerDeleteMenuHeader => GetString("ColorPickerDeleteMenuHeader");
        /// <summary>
        /// DeleteLayer, DeleteAndMoveLayer and DeleteAndMoveAll are three separate command pairs,
        /// six lookups. Their keys differ only in the middle segment, so a typo there would quietly
        /// point at a neighbouring entry.
        /// </summary>
        public static string CommandTypeDeleteLayerName => GetString("CommandTypeDeleteLayerName");
        public static string CommandTypeDeleteLayerDesc => GetString("CommandTypeDeleteLayerDesc");
        public static string CommandTypeDeleteAndMoveLayerName => GetString("CommandTypeDeleteAndMoveLayerName");
        public static string CommandTypeDeleteAndMoveLayerDesc => GetString("CommandTypeDeleteAndMoveLayerDesc");
        public static string CommandTypeDeleteAndMoveAllName => GetString("CommandTypeDeleteAndMoveAllName");
        public static string CommandTypeDeleteAndMoveAllDesc => GetString("CommandTypeDeleteAndMoveAllDesc");
        /// <summary>
        /// The triangle option appears under four type families: Mosaic, ArrowBar, Shape and
        /// MaskShape. Each family holds its own Name/Desc keys, so the same shape can be labelled
        /// differently in each list.
        /// </summary>
        public static string MosaicTypeTriangleName => GetString("MosaicTypeTriangleName");
        public static string MosaicTypeTriangleDesc => GetString("MosaicTypeTriangleDesc");
        public static string ArrowBarShapeTypeTriangleName => GetString("ArrowBarShapeTypeTriangleName");
        public static string ArrowBarShapeTypeTriangleDesc => GetString("ArrowBarShapeTypeTriangleDesc");
        public static string ShapeTypeTriangleName => GetString("ShapeTypeTriangleName");
        public static string ShapeTypeTriangleDesc => GetString("ShapeTypeTriangleDesc");
        public static string MaskShapeTypeTriangleName => GetString("MaskShapeTypeTriangleName");
        public static string MaskShapeTypeTriangleDesc => GetString("MaskShapeTypeTriangleDesc");
        /// <summary>
        /// Days-hours, hours-minutes, minutes and seconds left are four independent messages. The
        /// property returns the looked-up string untouched; choosing which one to show happens
        /// wherever these are read, not here.
        /// </summary>
        public static string HoursMinutesLeftMessage => GetString("HoursMinutesLeftMessage");
        public static string DayHoursLeftMessage => GetString("DayHoursLeftMessage");
        public static string SecondsLeftMessage => GetString("SecondsLeftMessage");
        public static string MinutesLeftMessage => GetString("MinutesLeftMessage");
        /// <summary>
        /// These memory entries lack the Name/Desc/Label suffixes used elsewhere. The key is simply
        /// the property name, whatever suffix convention the name follows.
        /// </summary>
        public static string FreeSpaceInPagingFiles => GetString("FreeSpaceInPagingFiles");
        public static string FreeVirtualMemory => GetString("FreeVirtualMemory");
        public static string FreePhysicalMemory => GetString("FreePhysicalMemory");
        public static string AzureVoicesExpanderHeader => GetString("AzureVoicesExpanderHeader");
        public static string TermsAndLicenseTabHeader => GetString("TermsAndLicenseTabHeader");
        public static string CommandTypeOpenResourceWindowName => GetString("CommandTypeOpenResourceWindowName");
        public static string CommandTypeOpenResourceWindowDesc => GetString("CommandTypeOpenResourceWindowDesc");
        public static string ResourceListWindowTitle => GetString("ResourceListWindowTitle");
        public static string EnableResourceListLabelContent => GetString("EnableResourceListLabelContent");
        /// <summary>
        /// Mosaic and ArrowBar call this option Rectangle, while Shape and MaskShape call it
        /// Quadrilateral. Because each key follows its own property name, these are four distinct
        /// entries rather than shared text.
        /// </summary>
        public static string MosaicTypeRectangleName => GetString("MosaicTypeRectangleName");
        public static string MosaicTypeRectangleDesc => GetString("MosaicTypeRectangleDesc");
        public static string ArrowBarShapeTypeRectangleName => GetString("ArrowBarShapeTypeRectangleName");
        public static string ArrowBarShapeTypeRectangleDesc => GetString("ArrowBarShapeTypeRectangleDesc");
        public static string ShapeTypeQuadrilateralName => GetString("ShapeTypeQuadrilateralName");
        public static string ShapeTypeQuadrilateralDesc => GetString("ShapeTypeQuadrilateralDesc");
        public static string MaskShapeTypeQuadrilateralName => GetString("MaskShapeTypeQuadrilateralName");
        public static string MaskShapeTypeQuadrilateralDesc => GetString("MaskShapeTypeQuadrilateralDesc");
        public static string ShikokuMetan => GetString("ShikokuMetan");
        public static string CoeFontNotFoundMessage => GetString("CoeFontNotFoundMessage");
        public static string CoeFontForbiddenMessage => GetString("CoeFontForbiddenMessage");
        public static string CharacterCustomVoiceDirectoryDesc => GetString("CharacterCustomVoiceDirectoryDesc");
        /// <summary>
        /// The None entries for audio and video bit rate are separate keys.
        /// VideoBitRateModeNoneName has no Desc counterpart in this file, while AudioBitRateNone
        /// has both halves.
        /// </summary>
        public static string VideoBitRateControlModeUnconstrainedVBRDesc => GetString("VideoBitRateControlModeUnconstrainedVBRDesc");
        public static string AudioBitRateNoneName => GetString("AudioBitRateNoneName");
        public static string AudioBitRateNoneDesc => GetString("AudioBitRateNoneDesc");
        public static string VideoBitRateModeNoneName => GetString("VideoBitRateModeNoneName");
        public static string CaptionGroupName => GetString("CaptionGroupName");
        /// <summary>
        /// Jimaku appears in voice-item, character and command keys. Each is spelled into its own
        /// literal, so the three screens that use it can diverge in wording.
        /// </summary>
        public static string VoiceItemJimakuVisibilityName => GetString("VoiceItemJimakuVisibilityName");
        public static string VoiceItemJimakuVisibilityDesc => GetString("VoiceItemJimakuVisibilityDesc");
        /// <summary>
        /// Subtitle output has four keys: a create option, an enable label, a failure message and a
        /// progress message. Reading them only yields text; the export itself is not started or
        /// checked here.
        /// </summary>
        public static string VideoExportCreateSubFile => GetString("VideoExportCreateSubFile");
        public static string EnableSubOutputLabelContent => GetString("EnableSubOutputLabelContent");
        public static string OutputSubtitleFileFailedMessage => GetString("OutputSubtitleFileFailedMessage");
        public static string OutputtingSubtitleFileProgressMessage => GetString("OutputtingSubtitleFileProgressMessage");
        public static string CharacterIsJimakuVisibleName => GetString("CharacterIsJimakuVisibleName");
        public static string CharacterIsJimakuVisibleDesc => GetString("CharacterIsJimakuVisibleDesc");
        public static string CommandTypeSetToCharacterJimakuName => GetString("CommandTypeSetToCharacterJimakuName");
        public static string CommandTypeSetToCharacterJimakuDesc => GetString("CommandTypeSetToCharacterJimakuDesc");
        public static string VoiceItemSerifDesc => GetString("VoiceItemSerifDesc");
        public static string AddSpaceModeTimeName => GetString("AddSpaceModeTimeName");
        public static string AddSpaceModeTimeDesc => GetString("AddSpaceModeTimeDesc");
        public static string VoiceListTimeHeader => GetString("VoiceListTimeHeader");
        public static string VerticalLineTypeTimeName => GetString("VerticalLineTypeTimeName");
        public static string VerticalLineTypeTimeDesc => GetString("VerticalLineTypeTimeDesc");
        /// <summary>
        /// Delay has Name and Desc for both Crash and InOutCrash, but Impact is declared with only
        /// its Desc half here. Callers that need an Impact name cannot get it from this group.
        /// </summary>
        public static string CrashEffectDelayName => GetString("CrashEffectDelayName");
        public static string CrashEffectDelayDesc => GetString("CrashEffectDelayDesc");
        public static string CrashEffectImpactDesc => GetString("CrashEffectImpactDesc");
        public static string InOutCrashEffectDelayName => GetString("InOutCrashEffectDelayName");
        public static string InOutCrashEffectDelayDesc => GetString("InOutCrashEffectDelayDesc");
        public static string InOutCrashEffectImpactDesc => GetString("InOutCrashEffectImpactDesc");
        public static string SelectAviUtlMessage => GetString("SelectAviUtlMessage");
        /// <summary>
        /// The next-character, next-frame and next-edit-point entries pair a command's Name/Desc
        /// with, for the frame and point cases, a separate LabelContent key for the toggle that
        /// enables the button.
        /// </summary>
        public static string CommandTypeChangeNextCharacterName => GetString("CommandTypeChangeNextCharacterName");
        public static string CommandTypeChangeNextCharacterDesc => GetString("CommandTypeChangeNextCharacterDesc");
        public static string EnableNextFrameButtonLabelContent => GetString("EnableNextFrameButtonLabelContent");
        public static string CommandTypeSeekToNextFrameName => GetString("CommandTypeSeekToNextFrameName");
        public static string CommandTypeSeekToNextFrameDesc => GetString("CommandTypeSeekToNextFrameDesc");
        public static string EnableNextPointButtonLabelContent => GetString("EnableNextPointButtonLabelContent");
        public static string CommandTypeSeekToNextEditPointName => GetString("CommandTypeSeekToNextEditPointName");
        public static string CommandTypeSeekToNextEditPointDesc => GetString("CommandTypeSeekToNextEditPointDesc");
        public static string FFmpegFolderLabelToolTip => GetString("FFmpegFolderLabelToolTip");
        /// <summary>
        /// H264LevelAuto has Name and Desc, but VideoBitRateModeAutoName has only its Name, and
        /// AnimationModeDefault has both. Each key stands alone, so a missing half affects only
        /// that one property.
        /// </summary>
        public static string H264LevelAutoName => GetString("H264LevelAutoName");
        public static string H264LevelAutoDesc => GetString("H264LevelAutoDesc");
        public static string VideoBitRateModeAutoName => GetString("VideoBitRateModeAutoName");
        public static string AnimationModeDefaultName => GetString("AnimationModeDefaultName");
        public static string AnimationModeDefaultDesc => GetString("AnimationModeDefaultDesc");
        public static string DictionaryDialogFilterName => GetString("DictionaryDialogFilterName");
        /// <summary>
        /// The KanjiToYomi group holds labels, a folder dialog description and missing-file,
        /// missing-directory and download-failure messages, each its own key. Which one appears
        /// depends on the caller, since these getters carry no condition.
        /// </summary>
        public static string KanjiToYomiDictionaryFileLabel => GetString("KanjiToYomiDictionaryFileLabel");
        public static string KanjiToYomiDictionaryFileMissingMessage => GetString("KanjiToYomiDictionaryFileMissingMessage");
        public static string KanjiToYomiDownloadFailureMessage => GetString("KanjiToYomiDownloadFailureMessage");
        public static string KanjiToYomiFolderDialogDescription => GetString("KanjiToYomiFolderDialogDescription");
        public static string KanjiToYomiDictionaryDirectoryLabel => GetString("KanjiToYomiDictionaryDirectoryLabel");
        public static string KanjiToYomiDictionaryDirectoryMissingMessage => GetString("KanjiToYomiDictionaryDirectoryMissingMessage");
        /// <summary>
        /// The voice parameter entries keep the engine prefix inside each literal (CeVIO, VOICEVOX,
        /// CommandLine). The same parameter name under two engines is therefore two separate keys.
        /// </summary>
        public static string CeVIOVoiceParameterAlphaName => GetString("CeVIOVoiceParameterAlphaName");
        public static string CeVIOVoiceParameterAlphaDesc => GetString("CeVIOVoiceParameterAlphaDesc");
        public static string VOICEVOXExeFileLabel => GetString("VOICEVOXExeFileLabel");
        public static string CommandLineVoiceParameterPathName => GetString("CommandLineVoiceParameterPathName");
        public static string CommandLineVoiceParameterPathDesc => GetString("CommandLineVoiceParameterPathDesc");
        public static string CommandLineVoiceParameterArgsDesc => GetString("CommandLineVoiceParameterArgsDesc");
        /// <summary>
        /// The crop-by-angle effect name and its group name are distinct keys. The group label can
        /// thus differ from the effect label.
        /// </summary>
        public static string CropByAngleEffectName => GetString("CropByAngleEffectName");
        public static string CropByAngleGroupName => GetString("CropByAngleGroupName");
        /// <summary>
        /// Italic has five separate keys across character, text item, voice item, timer shape and
        /// rich-text menu. Changing one wording does not change the others.
        /// </summary>
        public static string CharacterItalicDesc => GetString("CharacterItalicDesc");
        public static string TextItemItalicDesc => GetString("TextItemItalicDesc");
        public static string VoiceItemItalicDesc => GetString("VoiceItemItalicDesc");
        public static string TimerShapeParameterItalicDesc => GetString("TimerShapeParameterItalicDesc");
        public static string RichTextItalicMenuHeader => GetString("RichTextItalicMenuHeader");
        public static string CoeAvatarVoiceParameterAgeName => GetString("CoeAvatarVoiceParameterAgeName");
        public static string AnimationTypeEaseLightShortName => GetString("AnimationTypeEaseLightShortName");
        public static string AnimationSliderEase1MenuIcon => GetString("AnimationSliderEase1MenuIcon");
        public static string AquesTalk10VoiceParameterLmdDesc => GetString("AquesTalk10VoiceParameterLmdDesc");
        /// <summary>
        /// The always-on-top flags are named per owner (character, tachie, group item, visual item,
        /// voice-item jimaku). Each owner reads its own key.
        /// </summary>
        public static string CharacterIsAlwaysOnTopName => GetString("CharacterIsAlwaysOnTopName");
        public static string CharacterTachieIsAlwaysOnTopName => GetString("CharacterTachieIsAlwaysOnTopName");
        /// <summary>
        /// The literal repeats Name twice, exactly as the property does. The lookup uses this full
        /// spelling, so the backing entry must carry the same doubled suffix.
        /// </summary>
        public static string CharacterAdditionalForegroundTemplateNameName => GetString("CharacterAdditionalForegroundTemplateNameName");
        public static string CharacterAdditionalForegroundTemplateNameDesc => GetString("CharacterAdditionalForegroundTemplateNameDesc");
        public static string GroupItemIsAlwaysOnTopName => GetString("GroupItemIsAlwaysOnTopName");
        public static string VisualItemIsAlwaysOnTopName => GetString("VisualItemIsAlwaysOnTopName");
        public static string VoiceItemJimakuIsAlwaysOnTopName => GetString("VoiceItemJimakuIsAlwaysOnTopName");
        public static string VideoBitRateModeCustomName => GetString("VideoBitRateModeCustomName");
        public static string PsdTachieManagerAnimationTypeLabelContent => GetString("PsdTachieManagerAnimationTypeLabelContent");
        /// <summary>
        /// The "type" labels span tachie, resource column, gradient, easing, mask, mosaic, noise
        /// and shape entries. These getters hold no list of types, only the caption text for each
        /// setting.
        /// </summary>
        public static string CharacterTachieTypeName => GetString("CharacterTachieTypeName");
        public static string ResourceTypeColumnHeader => GetString("ResourceTypeColumnHeader");
        public static string GradientEffectGradientTypeName => GetString("GradientEffectGradientTypeName");
        public static string GradientEffectGradientTypeDesc => GetString("GradientEffectGradientTypeDesc");
        public static string InOutEffectBaseEasingTypeName => GetString("InOutEffectBaseEasingTypeName");
        public static string MaskEffectShapeTypeName => GetString("MaskEffectShapeTypeName");
        public static string MosaicEffectMosaicTypeName => GetString("MosaicEffectMosaicTypeName");
        public static string NoiseEffectNoiseTypeName => GetString("NoiseEffectNoiseTypeName");
        public static string RepeatEffectBaseEasingTypeName => GetString("RepeatEffectBaseEasingTypeName");
        public static string EffectItemShapeTypeName => GetString("EffectItemShapeTypeName");
        public static string ShapeItemShapeTypeName => GetString("ShapeItemShapeTypeName");
        public static string InOutJumpEffectPeriodName => GetString("InOutJumpEffectPeriodName");
        public static string JumpEffectPeriodName => GetString("JumpEffectPeriodName");
        /// <summary>
        /// The progress dialog title and the exit command are unrelated keys that sit next to each
        /// other. Position in this class groups nothing.
        /// </summary>
        public static string FixingProgressDialogTitle => GetString("FixingProgressDialogTitle");
        public static string CommandTypeExitName => GetString("CommandTypeExitName");
        public static string CommandTypeExitDesc => GetString("CommandTypeExitDesc");
        public static string GradientEffectColorToName => GetString("GradientEffectColorToName");
        public static string GradientEffectColorToDesc => GetString("GradientEffectColorToDesc");
        /// <summary>
        /// This post-phoneme length entry has only a Name here, unlike most voice parameters above
        /// that also declare a Desc.
        /// </summary>
        public static string VOICEVOXVoiceParameterPostPhonemeLengthName => GetString("VOICEVOXVoiceParameterPostPhonemeLengthName");
        /// <summary>
        /// ConcentrationLine is added to the Shape family only. Unlike the triangle and
        /// quadrilateral options, it has no Mosaic, ArrowBar or MaskShape counterpart in this file.
        /// </summary>
        public static string ShapeTypeConcentrationLineName => GetString("ShapeTypeConcentrationLineName");
        public static string ShapeTypeConcentrationLineDesc => GetString("ShapeTypeConcentrationLineDesc");
        public static string TilingEffectYName => GetString("TilingEffectYName");
        public static string ZoomEffectVLabel => GetString("ZoomEffectVLabel");
        /// <summary>
        /// The aspect entries for displacement map, size-and-aspect base rate and automatic zoom
        /// target are separate pairs. Each setting owns its own Name/Desc.
        /// </summary>
        public static string DisplacementMapEffectAspectName => GetString("DisplacementMapEffectAspectName");
        public static string DisplacementMapEffectAspectDesc => GetString("DisplacementMapEffectAspectDesc");
        public static string SizeAndAspectShapeParameterBaseAspectRateName => GetString("SizeAndAspectShapeParameterBaseAspectRateName");
        public static string SizeAndAspectShapeParameterBaseAspectRateDesc => GetString("SizeAndAspectShapeParameterBaseAspectRateDesc");
        public static string AutomaticZoomTargetWidthHeightName => GetString("AutomaticZoomTargetWidthHeightName");
        public static string AutomaticZoomTargetWidthHeightDesc => GetString("AutomaticZoomTargetWidthHeightDesc");
        /// <summary>
        /// BasePointV covers nine positions (three rows by three columns), each with Name and Desc:
        /// eighteen lookups. The key's middle segment names the row first, then the column, for
        /// example BottomRight, TopCenter or CenterLeft.
        /// </summary>
        public static string BasePointVBottomRightName => GetString("BasePointVBottomRightName");
        public static string BasePointVBottomRightDesc => GetString("BasePointVBottomRightDesc");
        public static string BasePointVBottomLeftName => GetString("BasePointVBottomLeftName");
        public static string BasePointVBottomLeftDesc => GetString("BasePointVBottomLeftDesc");
        public static string BasePointVBottomCenterName => GetString("BasePointVBottomCenterName");
        public static string BasePointVBottomCenterDesc => GetString("BasePointVBottomCenterDesc");
        public static string BasePointVTopRightName => GetString("BasePointVTopRightName");
        public static string BasePointVTopRightDesc => GetString("BasePointVTopRightDesc");
        public static string BasePointVTopLeftName => GetString("BasePointVTopLeftName");
        public static string BasePointVTopLeftDesc => GetString("BasePointVTopLeftDesc");
        public static string BasePointVTopCenterName => GetString("BasePointVTopCenterName");
        public static string BasePointVTopCenterDesc => GetString("BasePointVTopCenterDesc");
        public static string BasePointVCenterRightName => GetString("BasePointVCenterRightName");
        public static string BasePointVCenterRightDesc => GetString("BasePointVCenterRightDesc");
        public static string BasePointVCenterLeftName => GetString("BasePointVCenterLeftName");
        public static string BasePointVCenterLeftDesc => GetString("BasePointVCenterLeftDesc");
        public static string BasePointVCenterCenterName => GetString("BasePointVCenterCenterName");
        public static string BasePointVCenterCenterDesc => GetString("BasePointVCenterCenterDesc");
        /// <summary>
        /// The vertical orientation option for adding items is a single Name/Desc pair. Any
        /// horizontal counterpart would be a separate key.
        /// </summary>
        public static string AddItemsOrientationVerticalName => GetString("AddItemsOrientationVerticalName");
        public static string AddItemsOrientationVerticalDesc => GetString("AddItemsOrientationVerticalDesc");
        /// <summary>
        /// Vertical zoom has Name keys for four effects: InOut, Random, Repeat and plain Zoom. The
        /// Desc keys below exist only for InOut, Repeat and plain Zoom, so RandomZoom has no Y
        /// description in this file.
        /// </summary>
        public static string InOutZoomEffectYName => GetString("InOutZoomEffectYName");
        public static string RandomZoomEffectZoomYName => GetString("RandomZoomEffectZoomYName");
        public static string RepeatZoomEffectZoomYName => GetString("RepeatZoomEffectZoomYName");
        public static string ZoomEffectZoomYName => GetString("ZoomEffectZoomYName");
        /// <summary>
        /// The rotate-on-X descriptions come in three variants (InOut, Repeat, plain), and the
        /// InOut key includes "Value" where the others do not. Keys must be copied exactly rather
        /// than built from a shared pattern.
        /// </summary>
        public static string InOutRotateEffectValueXDesc => GetString("InOutRotateEffectValueXDesc");
        public static string RepeatRotateEffectXDesc => GetString("RepeatRotateEffectXDesc");
        public static string RotateEffectXDesc => GetString("RotateEffectXDesc");
        /// <summary>
        /// HeightOnly sits beside WidthHeight from earlier in the class. Both are automatic zoom
        /// targets with independent Name/Desc keys.
        /// </summary>
        public static string AutomaticZoomTargetHeightOnlyName => GetString("AutomaticZoomTargetHeightOnlyName");
        public static string AutomaticZoomTargetHeightOnlyDesc => GetString("AutomaticZoomTargetHeightOnlyDesc");
        public static string InOutZoomEffectYDesc => GetString("InOutZoomEffectYDesc");
        public static string RepeatZoomEffectZoomYDesc => GetString("RepeatZoomEffectZoomYDesc");
        public static string ZoomEffectZoomYDesc => GetString("ZoomEffectZoomYDesc");
        /// <summary>
        /// This base-height entry declares only its Desc, like several other single-half entries
        /// here. Reading it makes one GetString call for that key.
        /// </summary>
        public static string SizeAndAspectShapeParameterBaseHeightDesc => GetString("SizeAndAspectShapeParameterBaseHeightDesc");
        /// <summary>
        /// The out-zoom label uses the Label suffix rather than Name. Its key is
        /// "OutZoomEffectLabel" exactly, and like every property here it is looked up anew on each
        /// read.
        /// </summary>
        public static string OutZoomEffectLabel => GetString("OutZoomEffectLabel");
    }
}
