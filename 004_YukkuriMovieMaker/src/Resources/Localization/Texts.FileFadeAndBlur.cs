/*
 * Exposes localized interface text as read-only static string properties on the partial Texts
 * class. Each property forwards one fixed string key to GetString and returns whatever that call
 * yields. The properties hold no state and share none. Every read makes a fresh GetString call, so
 * a value follows whatever GetString returns at the moment of access rather than being captured
 * once. The properties are independent of each other, so no call order among them matters.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Generator;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// Each property below is an expression-bodied getter with no backing field, so nothing is
        /// cached at this level. Reading VoiceListFileHeader twice calls
        /// GetString("VoiceListFileHeader") twice, and the two reads can differ if GetString's
        /// result changes between them. Only the string literal reaches GetString, never the
        /// property name. Renaming a property therefore leaves its key untouched, while editing a
        /// literal silently changes the requested entry and every caller still compiles.
        /// </summary>
        public static string VoiceListFileHeader => GetString("VoiceListFileHeader");
        /// <summary>
        /// Name and Desc properties are separate lookups with no link in code beyond a shared key
        /// stem. DisplacementMapEffectFilePathName and DisplacementMapEffectFilePathDesc differ
        /// only in their last word, and each issues its own GetString call. Adding one half of such
        /// a pair therefore neither requires nor creates the other.
        /// </summary>
        public static string BackgroundImageEffectFilePathName => GetString("BackgroundImageEffectFilePathName");
        public static string DisplacementMapEffectFilePathName => GetString("DisplacementMapEffectFilePathName");
        public static string DisplacementMapEffectFilePathDesc => GetString("DisplacementMapEffectFilePathDesc");
        public static string TextureEffectFilePathName => GetString("TextureEffectFilePathName");
        /// <summary>
        /// These item path labels follow the same one-key-per-property rule as the effect path
        /// labels above. In the resource data, AudioItemFilePathName, ImageItemFilePathName and
        /// VideoItemFilePathName are three unrelated keys, even though the property names line up.
        /// </summary>
        public static string AudioItemFilePathName => GetString("AudioItemFilePathName");
        public static string ImageItemFilePathName => GetString("ImageItemFilePathName");
        public static string VideoItemFilePathName => GetString("VideoItemFilePathName");
        public static string PsdTachieManagerFileLabelContent => GetString("PsdTachieManagerFileLabelContent");
        public static string FileMenuHeader => GetString("FileMenuHeader");
        /// <summary>
        /// Properties ending in Message return the text exactly as GetString gives it. Nothing here
        /// formats, trims or substitutes arguments, so a caller that builds a message around these
        /// strings has to do that work itself.
        /// </summary>
        public static string FileNotFoundExceptionMessage => GetString("FileNotFoundExceptionMessage");
        public static string AnimationTachieFileNotFoundToolTip => GetString("AnimationTachieFileNotFoundToolTip");
        public static string AnimationTachieFileNotFoundPartsToolTip => GetString("AnimationTachieFileNotFoundPartsToolTip");
        public static string AnimationTachiePartsNotFoundToolTip => GetString("AnimationTachiePartsNotFoundToolTip");
        public static string VideoBitRateModeAutoDesc => GetString("VideoBitRateModeAutoDesc");
        /// <summary>
        /// This key literal must stay exactly as written, character for character. GetString
        /// receives only this literal, so any change in its spelling requests a different entry
        /// even though the property keeps compiling.
        /// </summary>
        public static string OutputVideoUsedByAnothreProecssMessage => GetString("OutputVideoUsedByAnothreProecssMessage");
        public static string InvalidFileSizeMessage => GetString("InvalidFileSizeMessage");
        public static string InvalidFileHashMessage => GetString("InvalidFileHashMessage");
        /// <summary>
        /// A column header is a plain string like the others. Reading it performs the same single
        /// GetString call as any message or label in this class.
        /// </summary>
        public static string FileSettingsFileTypeColumnHeader => GetString("FileSettingsFileTypeColumnHeader");
        public static string ExtractFailedMessage => GetString("ExtractFailedMessage");
        public static string FileNotFoundForExtractMessage => GetString("FileNotFoundForExtractMessage");
        public static string ExtractingMessage => GetString("ExtractingMessage");
        public static string CreateShortcutFileFailedMessage => GetString("CreateShortcutFileFailedMessage");
        public static string ProjectFileBrokenMessage => GetString("ProjectFileBrokenMessage");
        public static string SaveProjectFileAccessBlockedMessage => GetString("SaveProjectFileAccessBlockedMessage");
        public static string OutputVideoAccessBlockedMessage => GetString("OutputVideoAccessBlockedMessage");
        public static string FFmpegAccessDeniedMessage => GetString("FFmpegAccessDeniedMessage");
        /// <summary>
        /// Progress texts such as DownloadingMessage and ExtractingMessage are read through the
        /// same getter pattern. A view that refreshes them repeatedly issues one GetString call per
        /// refresh, because nothing here stores the value.
        /// </summary>
        public static string DownloadingMessage => GetString("DownloadingMessage");
        public static string OpenFileButtonContent => GetString("OpenFileButtonContent");
        public static string FileReloadMessage => GetString("FileReloadMessage");
        public static string OutputtingFilesProgressMessage => GetString("OutputtingFilesProgressMessage");
        /// <summary>
        /// CommandType entries come as Name and Desc pairs. CommandTypeAddFileItemName is read with
        /// key "CommandTypeAddFileItemName", and CommandTypeAddFileItemDesc with key
        /// "CommandTypeAddFileItemDesc", each independently.
        /// </summary>
        public static string CommandTypeAddFileItemName => GetString("CommandTypeAddFileItemName");
        public static string CommandTypeAddFileItemDesc => GetString("CommandTypeAddFileItemDesc");
        public static string LoadingLicenseFileFailedMessage => GetString("LoadingLicenseFileFailedMessage");
        /// <summary>
        /// Both KanjiToYomi messages here are separate keys, each with its own property. Picking
        /// one over the other is up to the calling code, which these getters know nothing about.
        /// </summary>
        public static string KanjiToYomiIOExceptionMessage => GetString("KanjiToYomiIOExceptionMessage");
        public static string SaveFileFailedMessage => GetString("SaveFileFailedMessage");
        public static string KanjiToYomiAccessExceptionMessage => GetString("KanjiToYomiAccessExceptionMessage");
        public static string GetFileListFailedMessage => GetString("GetFileListFailedMessage");
        public static string GetFilesFailedMessage => GetString("GetFilesFailedMessage");
        public static string FFmpegFileExtensionLabelContent => GetString("FFmpegFileExtensionLabelContent");
        public static string AddFileItemModeLabelContent => GetString("AddFileItemModeLabelContent");
        /// <summary>
        /// The CharacterCustomVoiceFileName pair follows the Name then Desc convention. The two
        /// getters never call each other, and each passes its own literal.
        /// </summary>
        public static string CharacterCustomVoiceFileNameName => GetString("CharacterCustomVoiceFileNameName");
        public static string CharacterCustomVoiceFileNameDesc => GetString("CharacterCustomVoiceFileNameDesc");
        public static string CanNotGetFileNameMessage => GetString("CanNotGetFileNameMessage");
        public static string CeVIOFeeChan => GetString("CeVIOFeeChan");
        /// <summary>
        /// The feedback-related labels and the command pair for opening the feedback window are
        /// four unrelated lookups, even though their names form a set.
        /// CommandTypeOpenFeedbackWindowName and CommandTypeOpenFeedbackWindowDesc pair up only by
        /// key stem.
        /// </summary>
        public static string FeedbackWindowTitle => GetString("FeedbackWindowTitle");
        public static string CommandTypeOpenFeedbackWindowName => GetString("CommandTypeOpenFeedbackWindowName");
        public static string CommandTypeOpenFeedbackWindowDesc => GetString("CommandTypeOpenFeedbackWindowDesc");
        public static string SendFeedbackWindowLabel => GetString("SendFeedbackWindowLabel");
        /// <summary>
        /// The fade-out block declares eight Name keys plus FadeOutEffectLabel, then eight Desc
        /// keys in the same order, from CharacterVoice through VoiceItemJimaku.
        /// AudioItemFadeOutName therefore sits fourth among the Names, and AudioItemFadeOutDesc
        /// sits fourth among the Descs. Declaration order has no runtime effect, so entries can be
        /// regrouped without changing behavior.
        /// </summary>
        public static string CharacterVoiceFadeOutName => GetString("CharacterVoiceFadeOutName");
        public static string CharacterJimakuFadeOutName => GetString("CharacterJimakuFadeOutName");
        public static string CharacterTachieFadeOutName => GetString("CharacterTachieFadeOutName");
        public static string FadeOutEffectLabel => GetString("FadeOutEffectLabel");
        public static string AudioItemFadeOutName => GetString("AudioItemFadeOutName");
        public static string GroupItemFadeOutName => GetString("GroupItemFadeOutName");
        public static string VisualItemFadeOutName => GetString("VisualItemFadeOutName");
        public static string VoiceItemVoiceFadeOutName => GetString("VoiceItemVoiceFadeOutName");
        public static string VoiceItemJimakuFadeOutName => GetString("VoiceItemJimakuFadeOutName");
        /// <summary>
        /// Each Desc here matches the Name above it by replacing the final Name with Desc.
        /// CharacterTachieFadeOutName pairs with CharacterTachieFadeOutDesc, and both still resolve
        /// through separate GetString calls.
        /// </summary>
        public static string CharacterVoiceFadeOutDesc => GetString("CharacterVoiceFadeOutDesc");
        public static string CharacterJimakuFadeOutDesc => GetString("CharacterJimakuFadeOutDesc");
        public static string CharacterTachieFadeOutDesc => GetString("CharacterTachieFadeOutDesc");
        public static string AudioItemFadeOutDesc => GetString("AudioItemFadeOutDesc");
        public static string GroupItemFadeOutDesc => GetString("GroupItemFadeOutDesc");
        public static string VisualItemFadeOutDesc => GetString("VisualItemFadeOutDesc");
        public static string VoiceItemVoiceFadeOutDesc => GetString("VoiceItemVoiceFadeOutDesc");
        public static string VoiceItemJimakuFadeOutDesc => GetString("VoiceItemJimakuFadeOutDesc");
        /// <summary>
        /// The fade-in block mirrors the fade-out block with the same eight subjects in the same
        /// order, plus FadeInEffectLabel. It also holds InOutFadeEffectName, which has no Desc
        /// property in this block.
        /// </summary>
        public static string CharacterVoiceFadeInName => GetString("CharacterVoiceFadeInName");
        public static string CharacterJimakuFadeInName => GetString("CharacterJimakuFadeInName");
        public static string CharacterTachieFadeInName => GetString("CharacterTachieFadeInName");
        public static string FadeInEffectLabel => GetString("FadeInEffectLabel");
        public static string AudioItemFadeInName => GetString("AudioItemFadeInName");
        public static string GroupItemFadeInName => GetString("GroupItemFadeInName");
        public static string VisualItemFadeInName => GetString("VisualItemFadeInName");
        public static string VoiceItemVoiceFadeInName => GetString("VoiceItemVoiceFadeInName");
        public static string VoiceItemJimakuFadeInName => GetString("VoiceItemJimakuFadeInName");
        public static string InOutFadeEffectName => GetString("InOutFadeEffectName");
        /// <summary>
        /// These eight fade-in Desc keys match the eight fade-in Name keys above one to one.
        /// VoiceItemJimakuFadeInName and VoiceItemJimakuFadeInDesc are the last pair in both lists.
        /// </summary>
        public static string CharacterVoiceFadeInDesc => GetString("CharacterVoiceFadeInDesc");
        public static string CharacterJimakuFadeInDesc => GetString("CharacterJimakuFadeInDesc");
        public static string CharacterTachieFadeInDesc => GetString("CharacterTachieFadeInDesc");
        public static string AudioItemFadeInDesc => GetString("AudioItemFadeInDesc");
        public static string GroupItemFadeInDesc => GetString("GroupItemFadeInDesc");
        public static string VisualItemFadeInDesc => GetString("VisualItemFadeInDesc");
        public static string VoiceItemVoiceFadeInDesc => GetString("VoiceItemVoiceFadeInDesc");
        public static string VoiceItemJimakuFadeInDesc => GetString("VoiceItemJimakuFadeInDesc");
        /// <summary>
        /// This Desc stands on its own in this file with no adjacent Name property. Its getter
        /// behaves the same way: one GetString call with its literal on each read.
        /// </summary>
        public static string CharacterCustomVoiceIsEnabledDesc => GetString("CharacterCustomVoiceIsEnabledDesc");
        public static string DirectorySelectorOpenButtonToolTip => GetString("DirectorySelectorOpenButtonToolTip");
        public static string OpenFolderButtonToolTip => GetString("OpenFolderButtonToolTip");
        /// <summary>
        /// The font labels span several owners: the font and color window, general settings,
        /// character, timeline resource, text item, voice item and timer shape. Each owner's Name
        /// and Desc are two independent lookups, such as TextItemFontName and TextItemFontDesc.
        /// </summary>
        public static string FontAndColorWindowFontLabel => GetString("FontAndColorWindowFontLabel");
        public static string FontSettingsName => GetString("FontSettingsName");
        public static string CharacterFontName => GetString("CharacterFontName");
        public static string CharacterFontDesc => GetString("CharacterFontDesc");
        public static string TimelineResourceTypeFontName => GetString("TimelineResourceTypeFontName");
        public static string TimelineResourceTypeFontDesc => GetString("TimelineResourceTypeFontDesc");
        public static string TextItemFontName => GetString("TextItemFontName");
        public static string TextItemFontDesc => GetString("TextItemFontDesc");
        public static string VoiceItemFontName => GetString("VoiceItemFontName");
        public static string VoiceItemFontDesc => GetString("VoiceItemFontDesc");
        public static string TimerShapeParameterFontName => GetString("TimerShapeParameterFontName");
        public static string TimerShapeParameterFontDesc => GetString("TimerShapeParameterFontDesc");
        /// <summary>
        /// The window title and the rich text menu headers are distinct keys from the font settings
        /// labels above. Changing one entry's text in the resource data does not affect the others.
        /// </summary>
        public static string FontAndColorWindowTitle => GetString("FontAndColorWindowTitle");
        public static string RichTextFontAndColorMenuHeader => GetString("RichTextFontAndColorMenuHeader");
        public static string RichTextApplyFontMenuHeader => GetString("RichTextApplyFontMenuHeader");
        public static string FontSettingsFontNameColumnHeader => GetString("FontSettingsFontNameColumnHeader");
        /// <summary>
        /// This single blur description sits apart from the larger blur block at the end of the
        /// class. Its placement changes nothing, since static properties are resolved by name, not
        /// by position.
        /// </summary>
        public static string RadialBlurEffectBlurDesc => GetString("RadialBlurEffectBlurDesc");
        public static string NoiseTypeFractalName => GetString("NoiseTypeFractalName");
        public static string NoiseTypeFractalDesc => GetString("NoiseTypeFractalDesc");
        public static string ThemeBlackName => GetString("ThemeBlackName");
        public static string ThemeBlackDesc => GetString("ThemeBlackDesc");
        /// <summary>
        /// The two Dummy preset entries each form a Name and Desc pair.
        /// PsdTachieFaceParameterPresetDummyName and PsdTachieItemParameterPresetDummyName differ
        /// only in their middle word, so the literal must be checked carefully when copying one to
        /// make the other.
        /// </summary>
        public static string PsdTachieFaceParameterPresetDummyName => GetString("PsdTachieFaceParameterPresetDummyName");
        public static string PsdTachieFaceParameterPresetDummyDesc => GetString("PsdTachieFaceParameterPresetDummyDesc");
        public static string PsdTachieItemParameterPresetDummyName => GetString("PsdTachieItemParameterPresetDummyName");
        public static string PsdTachieItemParameterPresetDummyDesc => GetString("PsdTachieItemParameterPresetDummyDesc");
        /// <summary>
        /// The preset texts mix a menu label, failure messages, a placeholder and a window title.
        /// All of them return GetString's result without alteration, so placeholder text is
        /// whatever the resource entry contains.
        /// </summary>
        public static string PresetMenu => GetString("PresetMenu");
        public static string AIVOICEVoiceParameterPresetName => GetString("AIVOICEVoiceParameterPresetName");
        public static string CreatePresetThumbnailFailedMessage => GetString("CreatePresetThumbnailFailedMessage");
        public static string SavePresetFailedMessage => GetString("SavePresetFailedMessage");
        public static string PsdTachiePresetNamePlaceHolder => GetString("PsdTachiePresetNamePlaceHolder");
        public static string AIVOICEPresetEnumerationFailureMessage => GetString("AIVOICEPresetEnumerationFailureMessage");
        public static string AIVOICEVoiceParameterPresetDesc => GetString("AIVOICEVoiceParameterPresetDesc");
        public static string PsdTachiePresetWindowTitle => GetString("PsdTachiePresetWindowTitle");
        public static string NicoVideoChecker1080p => GetString("NicoVideoChecker1080p");
        public static string CommandTypeReloadPlayerName => GetString("CommandTypeReloadPlayerName");
        public static string CommandTypeReloadPlayerDesc => GetString("CommandTypeReloadPlayerDesc");
        /// <summary>
        /// The Frame entries cover add-space modes, vertical line types, base items and frame rate
        /// labels, each read independently. FrameRateLabel and FrameRateLeftLabel are two separate
        /// keys, not one text split in two.
        /// </summary>
        public static string AddSpaceModeFrameName => GetString("AddSpaceModeFrameName");
        public static string AddSpaceModeFrameDesc => GetString("AddSpaceModeFrameDesc");
        public static string VoiceListFrameHeader => GetString("VoiceListFrameHeader");
        public static string VerticalLineTypeFrameName => GetString("VerticalLineTypeFrameName");
        public static string VerticalLineTypeFrameDesc => GetString("VerticalLineTypeFrameDesc");
        public static string BaseItemFrameName => GetString("BaseItemFrameName");
        public static string BaseItemFrameDesc => GetString("BaseItemFrameDesc");
        public static string FrameBufferItemName => GetString("FrameBufferItemName");
        public static string FrameRateLabel => GetString("FrameRateLabel");
        public static string FrameRateLeftLabel => GetString("FrameRateLeftLabel");
        public static string FrameLoadingFailureMessage => GetString("FrameLoadingFailureMessage");
        /// <summary>
        /// The preview texts include separate exception messages for general, video and audio
        /// failures. Callers choose which key to show, and each property returns only its own
        /// entry.
        /// </summary>
        public static string FFmpegPreviewLabelContent => GetString("FFmpegPreviewLabelContent");
        public static string GeneralSettingsPreviewExpanderHeader => GetString("GeneralSettingsPreviewExpanderHeader");
        public static string PreviewWindowTitle => GetString("PreviewWindowTitle");
        public static string PreviewAreaLayoutMenuHeader => GetString("PreviewAreaLayoutMenuHeader");
        public static string PreviewExceptionMessage => GetString("PreviewExceptionMessage");
        public static string PreviewVideoExceptionMessage => GetString("PreviewVideoExceptionMessage");
        public static string PreviewAudioExceptionMessage => GetString("PreviewAudioExceptionMessage");
        /// <summary>
        /// The lock texts pair CommandTypeLock, CommandTypeUnlock and CommandTypeToggleLock each
        /// with Name and Desc. That gives three command pairs whose keys differ only in the verb
        /// prefix before Lock.
        /// </summary>
        public static string CharacterIsJimakuLockedDesc => GetString("CharacterIsJimakuLockedDesc");
        public static string CharacterIsTachieLockedDesc => GetString("CharacterIsTachieLockedDesc");
        public static string BaseItemIsLockedDesc => GetString("BaseItemIsLockedDesc");
        public static string CommandTypeLockName => GetString("CommandTypeLockName");
        public static string CommandTypeLockDesc => GetString("CommandTypeLockDesc");
        public static string CommandTypeUnlockName => GetString("CommandTypeUnlockName");
        public static string CommandTypeUnlockDesc => GetString("CommandTypeUnlockDesc");
        public static string CommandTypeToggleLockName => GetString("CommandTypeToggleLockName");
        public static string CommandTypeToggleLockDesc => GetString("CommandTypeToggleLockDesc");
        public static string LockButtonToolTip => GetString("LockButtonToolTip");
        /// <summary>
        /// The preview area Label entries come as Content and ToolTip variants.
        /// SelectItemOnPreviewAreaLabelContent and SelectItemOnPreviewAreaLabelToolTip are looked
        /// up separately, so one can change without the other.
        /// </summary>
        public static string PreviewZoomStatusToolTip => GetString("PreviewZoomStatusToolTip");
        public static string PreviewWarningLogMessage => GetString("PreviewWarningLogMessage");
        public static string SnapItemOnPreviewAreaLabelContent => GetString("SnapItemOnPreviewAreaLabelContent");
        public static string SelectItemOnPreviewAreaLabelContent => GetString("SelectItemOnPreviewAreaLabelContent");
        public static string SelectItemOnPreviewAreaLabelToolTip => GetString("SelectItemOnPreviewAreaLabelToolTip");
        public static string SnapItemOnPreviewAreaLabelToolTip => GetString("SnapItemOnPreviewAreaLabelToolTip");
        public static string PreviewControlMenuHeader => GetString("PreviewControlMenuHeader");
        public static string EnablePreviewStopButtonLabelContent => GetString("EnablePreviewStopButtonLabelContent");
        /// <summary>
        /// The project and export labels, association texts and load and save messages follow the
        /// same getter pattern. The CharacterLoadModeOverWriteAsProjet pair must keep its literal
        /// as written, because the literal is the key GetString receives.
        /// </summary>
        public static string ProxyExpanderHeader => GetString("ProxyExpanderHeader");
        public static string ProjectExpanderHeader => GetString("ProjectExpanderHeader");
        public static string ProjectFileNotSavedMessage => GetString("ProjectFileNotSavedMessage");
        public static string EnableContentIdListLabelToolTip => GetString("EnableContentIdListLabelToolTip");
        public static string VideoExportCreateContentIdListToolTip => GetString("VideoExportCreateContentIdListToolTip");
        public static string EnableResourceListLabelToolTip => GetString("EnableResourceListLabelToolTip");
        public static string VideoExportCreateResourcesListToolTip => GetString("VideoExportCreateResourcesListToolTip");
        public static string ContainChangedCharacterMessage => GetString("ContainChangedCharacterMessage");
        public static string FileDialogProjectFilterName => GetString("FileDialogProjectFilterName");
        public static string FileAssociationMessage => GetString("FileAssociationMessage");
        public static string YMM4AssociationMenuHeader => GetString("YMM4AssociationMenuHeader");
        public static string CommandTypeLoadCharacterFromProjectName => GetString("CommandTypeLoadCharacterFromProjectName");
        public static string CommandTypeLoadCharacterFromProjectDesc => GetString("CommandTypeLoadCharacterFromProjectDesc");
        public static string BrokenProjectFileMessage => GetString("BrokenProjectFileMessage");
        public static string CommandTypeRegisterYMMPAssociationName => GetString("CommandTypeRegisterYMMPAssociationName");
        public static string CommandTypeRegisterYMMPAssociationDesc => GetString("CommandTypeRegisterYMMPAssociationDesc");
        public static string ProjectFileAssociateFailedMessage => GetString("ProjectFileAssociateFailedMessage");
        public static string CharacterLoadModeOverWriteAsProjetName => GetString("CharacterLoadModeOverWriteAsProjetName");
        public static string CharacterLoadModeOverWriteAsProjetDesc => GetString("CharacterLoadModeOverWriteAsProjetDesc");
        /// <summary>
        /// The load and save failure texts come as Title and Message pairs. A dialog that shows
        /// both reads two properties, which means two GetString calls, because the properties are
        /// not combined here.
        /// </summary>
        public static string LoadProjectFileFailedDialogTitle => GetString("LoadProjectFileFailedDialogTitle");
        public static string LoadProjectFileFailedMessage => GetString("LoadProjectFileFailedMessage");
        public static string ProjectFileAccessBlockedMessage => GetString("ProjectFileAccessBlockedMessage");
        public static string SaveProjectFileFailedMessage => GetString("SaveProjectFileFailedMessage");
        public static string SaveProjectFileFailedDialogTitle => GetString("SaveProjectFileFailedDialogTitle");
        public static string LoadProjectFileProgressTitle => GetString("LoadProjectFileProgressTitle");
        /// <summary>
        /// The project command entries come in Name and Desc pairs for opening, creating, saving as
        /// and saving. CommandTypeSaveProjectAsName and CommandTypeSaveProjectName are distinct
        /// keys even though one name contains the other.
        /// </summary>
        public static string CommandTypeOpenProjectName => GetString("CommandTypeOpenProjectName");
        public static string CommandTypeOpenProjectDesc => GetString("CommandTypeOpenProjectDesc");
        public static string EnableVoiceCacheOnProjectLabelToolTip => GetString("EnableVoiceCacheOnProjectLabelToolTip");
        public static string CommandTypeCreateProjectName => GetString("CommandTypeCreateProjectName");
        public static string CommandTypeCreateProjectDesc => GetString("CommandTypeCreateProjectDesc");
        public static string CommandTypeSaveProjectAsName => GetString("CommandTypeSaveProjectAsName");
        public static string CommandTypeSaveProjectAsDesc => GetString("CommandTypeSaveProjectAsDesc");
        public static string CommandTypeSaveProjectName => GetString("CommandTypeSaveProjectName");
        public static string CommandTypeSaveProjectDesc => GetString("CommandTypeSaveProjectDesc");
        public static string VideoInfoEditorWindowTitle => GetString("VideoInfoEditorWindowTitle");
        public static string CommandTypeOpenUriName => GetString("CommandTypeOpenUriName");
        public static string CommandTypeOpenUriDesc => GetString("CommandTypeOpenUriDesc");
        /// <summary>
        /// These parameter and shape labels are ordinary Name and Desc lookups.
        /// ArrowShapeParameterDentName has no Desc property in this file, while
        /// WedgeShapeParameterDentName is paired with WedgeShapeParameterDentDesc.
        /// </summary>
        public static string CeVIOVoiceParameterTakahashiP3Name => GetString("CeVIOVoiceParameterTakahashiP3Name");
        public static string CeVIOVoiceParameterTakahashiP3Desc => GetString("CeVIOVoiceParameterTakahashiP3Desc");
        public static string ArrowShapeParameterDentName => GetString("ArrowShapeParameterDentName");
        public static string WedgeShapeParameterDentName => GetString("WedgeShapeParameterDentName");
        public static string WedgeShapeParameterDentDesc => GetString("WedgeShapeParameterDentDesc");
        /// <summary>
        /// The help titles and the help menu header are separate keys, one property each. None of
        /// them carries a link or an address; each returns only the text that GetString yields.
        /// </summary>
        public static string AmazonPollyAccountSettingsOpenHelpPageText => GetString("AmazonPollyAccountSettingsOpenHelpPageText");
        public static string OpenCoeAvatarHelpTitle => GetString("OpenCoeAvatarHelpTitle");
        public static string OpenCoeFontHelpTitle => GetString("OpenCoeFontHelpTitle");
        public static string OpenGoogleTTSHelpTitle => GetString("OpenGoogleTTSHelpTitle");
        public static string OpenAzureHelpTitle => GetString("OpenAzureHelpTitle");
        public static string CoeFontAddVoicesHelpTitle => GetString("CoeFontAddVoicesHelpTitle");
        public static string HelpMenuHeader => GetString("HelpMenuHeader");
        /// <summary>
        /// The voice texts cover group and item names, command pairs, the list export labels and
        /// the control menu header. VideoExportCreateVoiceList and EnableVoiceListLabelContent are
        /// distinct keys that happen to share wording.
        /// </summary>
        public static string VoiceGroupName => GetString("VoiceGroupName");
        public static string VoiceItemName => GetString("VoiceItemName");
        public static string CommandTypeAddVoiceItemName => GetString("CommandTypeAddVoiceItemName");
        public static string CommandTypeAddVoiceItemDesc => GetString("CommandTypeAddVoiceItemDesc");
        public static string ItemTemplateGroupVoiceItemName => GetString("ItemTemplateGroupVoiceItemName");
        public static string ItemTemplateGroupVoiceItemDesc => GetString("ItemTemplateGroupVoiceItemDesc");
        public static string VoiceItemQualityLabelContent => GetString("VoiceItemQualityLabelContent");
        public static string VideoExportCreateVoiceList => GetString("VideoExportCreateVoiceList");
        public static string EnableVoiceListLabelContent => GetString("EnableVoiceListLabelContent");
        public static string OutputVoicesListFileFailed => GetString("OutputVoicesListFileFailed");
        public static string OutputtingVoicesListFileProgressMessage => GetString("OutputtingVoicesListFileProgressMessage");
        public static string CommandTypeSetToCharacterVoiceName => GetString("CommandTypeSetToCharacterVoiceName");
        public static string CommandTypeSetToCharacterVoiceDesc => GetString("CommandTypeSetToCharacterVoiceDesc");
        public static string VoiceControlMenuHeader => GetString("VoiceControlMenuHeader");
        /// <summary>
        /// The blur block declares Name keys first and then their Desc keys.
        /// GaussianBlurEffectBlurName is paired with GaussianBlurEffectBlurDesc further down.
        /// GaussianBlurEffectName and GaussianBlurGroupName are distinct keys with no Desc here.
        /// </summary>
        public static string CropByAngleEffectBlurName => GetString("CropByAngleEffectBlurName");
        public static string CropByAngleEffectBlurDesc => GetString("CropByAngleEffectBlurDesc");
        public static string GaussianBlurEffectName => GetString("GaussianBlurEffectName");
        public static string GaussianBlurGroupName => GetString("GaussianBlurGroupName");
        public static string InnerShadowEffectBlurName => GetString("InnerShadowEffectBlurName");
        public static string MaskEffectBlurName => GetString("MaskEffectBlurName");
        public static string MaskEffectBlurDesc => GetString("MaskEffectBlurDesc");
        public static string RoundCornerEffectBlurName => GetString("RoundCornerEffectBlurName");
        public static string RoundCornerEffectBlurDesc => GetString("RoundCornerEffectBlurDesc");
        public static string ShadowEffectBlurName => GetString("ShadowEffectBlurName");
        /// <summary>
        /// The Out and In Gaussian blur labels and InOutGaussianBlurEffectName are three
        /// independent lookups. Each passes its own literal, so a label can change without
        /// affecting the combined name.
        /// </summary>
        public static string OutGaussianBlurEffectLabel => GetString("OutGaussianBlurEffectLabel");
        public static string InGaussianBlurEffectLabel => GetString("InGaussianBlurEffectLabel");
        public static string InOutGaussianBlurEffectName => GetString("InOutGaussianBlurEffectName");
        public static string BorderBlurEffectBlurName => GetString("BorderBlurEffectBlurName");
        /// <summary>
        /// The standard deviation pair is the only one in this block that does not end in Blur
        /// before Name or Desc. Its keys are still formed by the same Name and Desc suffix rule.
        /// </summary>
        public static string DirectionalBlurEffectStandardDeviationName => GetString("DirectionalBlurEffectStandardDeviationName");
        public static string DirectionalBlurEffectStandardDeviationDesc => GetString("DirectionalBlurEffectStandardDeviationDesc");
        public static string DisplacementMapEffectBlurName => GetString("DisplacementMapEffectBlurName");
        public static string GaussianBlurEffectBlurName => GetString("GaussianBlurEffectBlurName");
        public static string InOutBorderBlurEffectValueName => GetString("InOutBorderBlurEffectValueName");
        public static string InOutGaussianBlurEffectValueName => GetString("InOutGaussianBlurEffectValueName");
        public static string InOutTransitionEffectToleranceName => GetString("InOutTransitionEffectToleranceName");
        public static string EffectItemBlurName => GetString("EffectItemBlurName");
        public static string OutlineEffectBlurName => GetString("OutlineEffectBlurName");
        /// <summary>
        /// These Desc keys pair with Name keys declared above in the blur block. For example,
        /// InOutTransitionEffectToleranceDesc pairs with InOutTransitionEffectToleranceName, and
        /// each read issues one GetString call with its literal.
        /// </summary>
        public static string BorderBlurEffectBlurDesc => GetString("BorderBlurEffectBlurDesc");
        public static string DisplacementMapEffectBlurDesc => GetString("DisplacementMapEffectBlurDesc");
        public static string GaussianBlurEffectBlurDesc => GetString("GaussianBlurEffectBlurDesc");
        public static string InnerShadowEffectBlurDesc => GetString("InnerShadowEffectBlurDesc");
        public static string InOutBorderBlurEffectValueDesc => GetString("InOutBorderBlurEffectValueDesc");
        public static string InOutGaussianBlurEffectValueDesc => GetString("InOutGaussianBlurEffectValueDesc");
        public static string InOutTransitionEffectToleranceDesc => GetString("InOutTransitionEffectToleranceDesc");
    }
}
